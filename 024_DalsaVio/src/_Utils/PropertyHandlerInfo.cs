/*
 * Per-property reflection helper. For an object type and a property name, it resolves the
 * PropertyInfo and the converter, UI editor and display control declared by the property's
 * attributes. It then uses them to turn the property's value into XML or display text and back,
 * paint it, list its standard values and run its editor. GetPropertyHandlerInfo is the entry
 * point; it caches one handler per type and property name in a static table shared by all callers
 * until Clear. The conversion methods and EditValue catch exceptions, log them through Logger and
 * return a fallback instead of throwing.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;
using System.Globalization;
using DalsaVio._Types;
using DalsaVio;
using System.Drawing;


namespace DalsaVio._Utils
{
	public sealed class PropertyHandlerInfo
	{

		/// <summary>
		/// Resolved types, keyed by type-name string. A name that Type.GetType cannot resolve is
		/// stored as null, so it is looked up again on every request.
		/// </summary>
		static Hashtable _TypeCach = new Hashtable(100);
		/// <summary>
		/// Handlers keyed by full type name plus property name. A handler without a PropertyInfo is
		/// cached too, so a missing property is reflected on only once.
		/// </summary>
		static Hashtable _handlers = new Hashtable(100);

		#region Fields
		/// <summary>
		/// Optional callback set by callers. GetStandardValues falls back to it, and
		/// ConvertFromString returns the raw text when it is set and there is no converter.
		/// </summary>
		public CustomStandardValue CustomStandardValues;

		private TypeConverter _converter = null;
		private UITypeEditor _editor = null;
		private IDisplayControl _control = null;
		private PropertyInfo _info = null;
		#endregion

		#region Methods
		PropertyHandlerInfo()
		{
		}

		/// <summary>
		/// Later requests rebuild their entries; handlers that callers already hold stay usable.
		/// </summary>
		public static void Clear()
		{
			_TypeCach.Clear();
			_handlers.Clear();
		}

		#region Properties

		/// <summary>
		/// Converter used to convert Value<--->string
		/// Specified by TypeConverterAttribute
		/// </summary>
		/// <value></value>
		public TypeConverter converter
		{
			get { return _converter; }
		}

		/// <summary>
		/// Editor argumented Value<--->string convertion
		/// Specified by EditorAttribute
		/// </summary>
		public UITypeEditor editor
		{
			get { return _editor; }
		}

		/// <summary>
		/// Control used to display and edit Value<--->string
		/// Specified by EnumDisplayControlAttribute
		/// </summary>
		public IDisplayControl control
		{
			get { return _control; }
		}

		/// <summary>
		/// PropertyInfo on the parent object
		/// </summary>
		public PropertyInfo info
		{
			get { return _info; }
		}
		#endregion

		#region Specialized creation of editor, control and converter instance

		/// <summary>
		/// The true argument allows a non-public parameterless constructor. A type of the wrong
		/// kind gives null, and a null type throws ArgumentNullException, which CreateHandlerInfo
		/// catches.
		/// </summary>
		private static UITypeEditor GetUiTypeEditor(Type t)
		{
			return Activator.CreateInstance(t, true) as UITypeEditor;
		}

		private static UITypeEditor GetGenericEnumTypeEditor(Type t, object[] oparams)
		{
			// The constructor is chosen by the runtime types of oparams; MissingMethodException is
			// thrown if none matches.
			return Activator.CreateInstance(t, oparams) as UITypeEditor;
		}

		private static IDisplayControl GetEnumDisplayControl(Type t, object[] oparams)
		{
			return Activator.CreateInstance(t, oparams) as IDisplayControl;
		}

		private static IDisplayControl GetIDisplayControl(Type t)
		{
			return Activator.CreateInstance(t, true) as IDisplayControl;
		}

		private static TypeConverter GetTypeConverter(Type t)
		{
			return Activator.CreateInstance(t, true) as TypeConverter;
		}

		private static TypeConverter GetGenericTypeConverter(Type t, object[] oparams)
		{
			return Activator.CreateInstance(t, oparams) as TypeConverter;
		}
		#endregion

		/// <summary>
		/// Am easy way to speed up the algorithm is to cach all class that are uses
		/// </summary>
		/// <param name="stype"></param>
		/// <returns></returns>
		static Type GetTypeFromCach(string stype)
		{
			Type t = _TypeCach[stype] as Type;

			if (t == null) {
				t = Type.GetType(stype);
				_TypeCach[stype] = t;
			}

			return t;
		}

		/// <summary>
		/// Never returns null: with a null parent, an empty name or an unknown property, every
		/// member of the handler is null. Attributes are processed in GetCustomAttributes order,
		/// and a later attribute overwrites a converter or control set by an earlier one. An
		/// exception stops the loop but keeps whatever was already set.
		/// </summary>
		static PropertyHandlerInfo CreateHandlerInfo( object parent, string name)
		{
			PropertyHandlerInfo htype = new PropertyHandlerInfo();

			try
			{
				if (parent == null || string.IsNullOrEmpty(name))
				{
					return htype;
				}

				try {
					htype._info = parent.GetType().GetProperty(name);
				}
				catch (AmbiguousMatchException) {
					// Thrown when the name matches several properties, as when a derived class
					// hides one with new. The retry keeps only public instance properties declared
					// on the runtime type itself.
					htype._info = parent.GetType().GetProperty( name,
						BindingFlags.DeclaredOnly |
						BindingFlags.Instance |
						BindingFlags.Public);
				}

				if (htype._info == null) {
					return htype;
				}

				foreach (var a in htype._info.GetCustomAttributes(true))
				{
					if (a is TypeConverterAttribute)
					{
						TypeConverterAttribute att = a as TypeConverterAttribute;
						htype._converter = GetTypeConverter(GetTypeFromCach(att.ConverterTypeName));
					}
					else if (a is LocalizableEnumTypeConverterAttribute)
					{
						LocalizableEnumTypeConverterAttribute att = a as LocalizableEnumTypeConverterAttribute;
						// The converter is built with the localizable names and the enum type,
						// which defaults to the property's own type.
						htype._converter = GetGenericTypeConverter(att.ConverterType, new object[]{att.LocalizableNames, att.EnumType ?? htype._info.PropertyType});
					}
					else if (a is EnumDisplayControlAttribute)
					{
						EnumDisplayControlAttribute att = a as EnumDisplayControlAttribute;

						// Without an enum type, the control's constructor is called without that
						// leading argument, so ControlType needs a matching constructor for each
						// form.
						if (att.EnumType == null)
						{
							htype._control = GetEnumDisplayControl(att.ControlType, new object[] { att.Images, att.DisplayString, att.Center, att.NoEditor, att.SingleClick });
						}
						else
						{
							htype._control = GetEnumDisplayControl(att.ControlType, new object[] { att.EnumType, att.Images, att.DisplayString, att.Center, att.NoEditor, att.SingleClick });
						}
					}
					else if (a is EditorAttribute)
					{
						EditorAttribute att = a as EditorAttribute;
						htype._editor = GetUiTypeEditor(GetTypeFromCach(att.EditorTypeName));
					}
					else if (a is CustomItemDisplayAttribute)
					{
						CustomItemDisplayAttribute att = a as CustomItemDisplayAttribute;
						htype._control = GetIDisplayControl(att.DisplayType);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.Debug, false);
			}

			return htype;
		}

		public static PropertyHandlerInfo GetPropertyHandlerInfo( object parent, string name)
		{
			// Unlike CreateHandlerInfo, invalid input here yields null and caches nothing.
			if (parent == null || name == null || name.Length == 0) {
				return null;
			}

			// Example: a parent of type Ns.Camera with name Gain gives the key Ns.Camera.Gain.
			string strType = parent.GetType().FullName + "." + name;

			PropertyHandlerInfo htype = _handlers[strType] as PropertyHandlerInfo;

			if (htype == null) {
				htype = CreateHandlerInfo(parent, name);
				_handlers[strType] = htype;
			}

			return htype;
		}

		/// <summary>
		/// Converts the specified value into the object type using the appropriate converter or parser.
		/// </summary>
		/// <param name="parent">The instance.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public object ConvertFromXmlString(object parent, string value)
		{
			try
			{
				if (parent == null || value == null || info == null) {
					return null;
				}

				Type t = info.PropertyType;

				if (t == null) {
					return null;
				}

				if (converter != null)
				{
					TypeDescriptorContext context = new TypeDescriptorContext(parent);

					// A CustomTypeConverter that accepts the type supplies an XML-specific form.
					// Otherwise, non-enum types use the converter's ordinary invariant-culture
					// string form.
					if(converter is CustomTypeConverter)
					{
						CustomTypeConverter ctc = converter as CustomTypeConverter;

						if(ctc.CanConvertFromXmlString(t))
						{
							return ctc.ConvertFromXmlString(context, System.Globalization.CultureInfo.InvariantCulture, value);
						}
					}

					// Enum properties skip the converter and fall through to Enum.Parse, so the
					// XML holds enum member names even when the converter displays other text.
					if(!t.IsEnum)
					{

						return converter.ConvertFromString( context, System.Globalization.CultureInfo.InvariantCulture, value);
					}
				}

				// Case-sensitive. An empty value skips this, and since an enum matches none of the
				// checks below, it yields null.
				if (t.IsEnum && !string.IsNullOrEmpty(value))
				{
					return Enum.Parse(t, value);
				}

				if (t.IsPrimitive)
				{
					// Uses the invariant culture, so '1.5' reads as 1.5 under any machine culture.
					return System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
				}

				if (t == typeof(string))
				{
					return value;
				}

				if (t == typeof(Guid))
				{
					return new Guid(value);
				}

			}
			catch (Exception e)
			{
				Logger.Instance.ShowException( e, Logger.eLogMode.Debug, false);
			}

			return null;
		}

		/// <summary>
		/// Converts the specified value of an object into an xml string.
		/// </summary>
		/// <param name="parent">The instance.</param>
		/// <returns></returns>
		public string ConvertToXmlString(object parent)
		{
			try
			{
				if (info == null || parent == null) {
					return string.Empty;
				}

				Type t = info.PropertyType;

				if (t == null) {
					return string.Empty;
				}

				if (converter != null)
				{
					TypeDescriptorContext context = new TypeDescriptorContext(parent);

					// Same order as ConvertFromXmlString: the XML-specific converter form first,
					// then the converter string for non-enums, then direct formatting.
					if(converter is CustomTypeConverter)
					{
						CustomTypeConverter ctc = converter as CustomTypeConverter;

						if(ctc.CanConvertToXmlString(t))
						{
							return ctc.ConvertToXmlString(context, System.Globalization.CultureInfo.InvariantCulture, info.GetValue(parent, null));
						}
					}

					if(!t.IsEnum)
					{

						return converter.ConvertToString( context, System.Globalization.CultureInfo.InvariantCulture, info.GetValue(parent, null));
					}
				}

				// Invariant formatting gives enums their member name and numbers a '.' decimal
				// point. A null value, like any other unsupported type, yields an empty string.
				if (t.IsEnum || t.IsPrimitive || t == typeof(Guid) || t == typeof(string))
				{
					object v = info.GetValue(parent, null);

					if (v != null)
					{
						return System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
					}
				}

			}
			catch (Exception e)
			{
				Logger.Instance.ShowException( e, Logger.eLogMode.Debug, false);
			}

			return string.Empty;
		}

		/// <summary>
		/// Converts the specified value into the object type using the appropriate converter or parser.
		/// </summary>
		/// <param name="parent">The instance.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public object ConvertFromString(object parent, string value)
		{
			try
			{
				if (parent == null || value == null || info == null) {
					return null;
				}

				// For user input, the converter applies to enums too, unlike the XML path, so the
				// text a display converter produced is what gets parsed.
				if (converter != null)
				{
					TypeDescriptorContext context = new TypeDescriptorContext(parent);

					return converter.ConvertFromString( context, System.Globalization.CultureInfo.InvariantCulture, value);
				}

				// When standard values come from the callback, the chosen text is returned as is.
				if (CustomStandardValues != null)
				{
					return value;
				}

				Type t = info.PropertyType;

				if (t == null) {
					return null;
				}

				if (t.IsEnum)
				{
					// Case-sensitive; an unknown name throws ArgumentException, which the last
					// catch reports with its own message.
					return Enum.Parse(t, value);
				}

				if (t.IsPrimitive)
				{
					// No culture is passed, so the current culture parses: '1,5' becomes 1.5 where
					// the comma is the decimal separator.
					return System.Convert.ChangeType(value, t);
				}

				if (t == typeof(string))
				{
					return value;
				}

				if (t == typeof(Guid))
				{
					return new Guid(value);
				}
			}
			catch (OverflowException)
			{
				// For example, '300' for a byte property.
				Logger.Instance.LogUserMessage( string.Format(_Localization.Messages.GetString("Invalid value: {0}", true), value), eMessageSeverity.Error);
			}
			catch (FormatException)
			{
				// For example, 'abc' for an int property.
				Logger.Instance.LogUserMessage( string.Format(_Localization.Messages.GetString("Invalid syntax : {0}", true), value), eMessageSeverity.Error);
			}
			catch (Exception e)
			{
				Logger.Instance.LogUserMessage( e.Message, eMessageSeverity.Error);
			}


			return null;
		}

		/// <summary>
		/// Converts the specified value of an object into its string equivalent.
		/// </summary>
		/// <param name="parent">The instance.</param>
		/// <returns></returns>
		public string ConvertToString(object parent)
		{
			try
			{
				if (parent == null || info == null) {
					return string.Empty;
				}

				if (converter != null)
				{
					TypeDescriptorContext context = new TypeDescriptorContext(parent);

					// Uses the invariant culture here, but without a converter the ToString below
					// uses the current culture.
					return converter.ConvertToString( context, System.Globalization.CultureInfo.InvariantCulture, info.GetValue(parent, null));
				}

				object value = info.GetValue(parent, null);

				if (value != null) {
					return value.ToString();
				}

			}
			catch (Exception e)
			{
				Logger.Instance.ShowException( e, Logger.eLogMode.Debug, false);
			}

			return string.Empty;
		}

		/// <summary>
		/// Displays a thumbnail image that represents the internal state of the specified value.
		/// </summary>
		/// <param name="parent">The instance.</param>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		public void PaintValue(object parent, Graphics g, Rectangle rect)
		{
			if (parent == null) {
				return;
			}

			// Only editors that report paint support draw; otherwise the rectangle is left as it
			// is.
			if (editor != null && editor.GetPaintValueSupported())
			{
				editor.PaintValue(info.GetValue(parent, null), g, rect);
			}
		}

		/// <summary>
		/// Returns a collection of standard values for the data type this type converter is designed for.
		/// using the specified context.
		/// </summary>
		/// <param name="parent">The instance.</param>
		/// <returns></returns>
		public ICollection GetStandardValues(object parent)
		{
			if (parent == null) {
				return null;
			}

			object value = info.GetValue(parent, null);
			ICollection values = null;

			if (converter != null)
			{
				TypeDescriptorContext context = new TypeDescriptorContext(parent);

				// Precedence: the converter's values if not null; otherwise the enum names, when
				// there is no converter and the current value is an enum; otherwise the callback;
				// otherwise null. An enum property whose converter returns null gets the callback,
				// not its names.
				values = converter.GetStandardValues(context);

				if (values != null) {
					return values;
				}
			}
			else if (value != null && value.GetType().IsEnum)
			{
				return new ArrayList(Enum.GetNames(value.GetType()));
			}

			if (CustomStandardValues != null)
			{
				return CustomStandardValues();
			}

			return null;
		}

		/// <summary>
		/// Retrieves the specified property from the component.
		/// </summary>
		/// <param name="parent">The instance.</param>
		/// <param name="parentcontrol"></param>
		/// <param name="bounds"></param>
		/// <returns></returns>
		public object EditValue(object parent, Control parentcontrol, Rectangle bounds)
		{
			object returned = null;

			try
			{
				if (editor == null) {
					// Without an editor, the current value is returned unchanged.
					return info.GetValue(parent, null);
				}

				object value = info.GetValue(parent, null);

				// Context and Provider give the editor the parent, this handler, and an Editor
				// service for drop-downs placed at bounds inside parentcontrol.
				Context context = new Context(this, parent);

				Provider provider =  new Provider(parentcontrol, bounds);

				// Strings and enums go to the editor as they are. Other values are first passed to
				// a constructor taking their own type, so the editor works on a new object rather
				// than on the instance the parent holds.
				if (value is string || value.GetType().IsEnum)
				{
					returned = editor.EditValue(context, provider, value);
				}
				else
				{
					System.Reflection.ConstructorInfo ctor = value.GetType().GetConstructor(new Type[]{value.GetType()});

					if (ctor == null)
					{
						// Without such a constructor, the current value is returned unedited.
						return value;
					}

					returned = editor.EditValue(context, provider, ctor.Invoke(new object[]{value}));
				}

			}
			catch (Exception e)
			{
				Logger.Instance.ShowException( e, Logger.eLogMode.Debug, false);
			}

			return returned;
		}

		#endregion
	}
}
