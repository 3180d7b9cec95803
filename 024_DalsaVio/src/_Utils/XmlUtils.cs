using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using DalsaVio._Types;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Reads and writes the XmlGenerable objects and collections. A document is a "DalsaVio" root
	/// element, stamped with the console version, holding one element named by the type of the
	/// object; an object's element holds its attributes and the elements of its members.
	/// </summary>
	public static class XmlUtils
	{
		public const string RootName = "DalsaVio";
		public const string ConsoleAttribute = "Console";
		public const string ConsoleVersion = "7.2.0.4";
		public const string KeyAttribute = "Key";

		private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

		#region attributes

		/// <summary>
		/// Writes value as attribute name: through the converter of the property name of sender
		/// when it has one (as PropertyHandlerInfo does), else in the invariant culture. A null
		/// value writes nothing.
		/// </summary>
		public static void WriteAttribute(object sender, string name, object value, XmlTextWriter w)
		{
			if (value == null)
				return;
			PropertyHandlerInfo handler = PropertyHandlerInfo.GetPropertyHandlerInfo(sender, name);
			if (handler != null && handler.info != null && handler.converter != null && handler.info.PropertyType.IsInstanceOfType(value))
			{
				Type t = handler.info.PropertyType;
				CustomTypeConverter ctc = handler.converter as CustomTypeConverter;
				if (ctc != null && ctc.CanConvertToXmlString(t))
				{
					w.WriteAttributeString(name, ctc.ConvertToXmlString(new TypeDescriptorContext(sender), CultureInfo.InvariantCulture, value));
					return;
				}
				if (!t.IsEnum)
				{
					w.WriteAttributeString(name, handler.converter.ConvertToString(new TypeDescriptorContext(sender), CultureInfo.InvariantCulture, value));
					return;
				}
			}
			w.WriteAttributeString(name, ToXmlString(value));
		}

		private static string ToXmlString(object value)
		{
			if (value is string)
				return (string)value;
			if (value is byte[])
				return Convert.ToBase64String((byte[])value);
			if (value is DateTime)
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			if (value is Enum || value is bool)
				return value.ToString();
			if (value is IFormattable)
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			return TypeDescriptor.GetConverter(value).ConvertToInvariantString(value);
		}

		private static object FromXmlString(string text, Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(string) || type == typeof(object))
				return text;
			if (type.IsEnum)
				return Enum.Parse(type, text, true);
			if (type == typeof(byte[]))
				return Convert.FromBase64String(text);
			if (type == typeof(DateTime))
				return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if (typeof(IConvertible).IsAssignableFrom(type))
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
		}

		/// <summary>
		/// Sets each writable public property of obj named by an attribute of node (the exact name,
		/// converted by PropertyHandlerInfo, else the name ignoring case). A value that can't be
		/// converted is skipped; one the property refuses is logged and makes FromXmlSuccessful
		/// false.
		/// </summary>
		public static void FillObjectFromXml(object obj, XmlNode node)
		{
			if (obj == null || node == null || node.Attributes == null)
				return;
			PropertyInfo[] properties = null;
			foreach (XmlAttribute attribute in node.Attributes)
			{
				try
				{
					PropertyHandlerInfo handler = PropertyHandlerInfo.GetPropertyHandlerInfo(obj, attribute.Name);
					PropertyInfo property = handler != null ? handler.info : null;
					object value = null;
					if (property != null)
					{
						if (!property.CanWrite || property.GetSetMethod() == null)
							continue;
						Type t = property.PropertyType;
						if (handler.converter != null || t.IsEnum || t.IsPrimitive || t == typeof(string) || t == typeof(Guid))
							value = handler.ConvertFromXmlString(obj, attribute.Value);
						else
							value = FromXmlString(attribute.Value, t);
					}
					else
					{
						property = FindProperty(properties = properties ?? obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance), attribute.Name);
						if (property != null)
							value = FromXmlString(attribute.Value, property.PropertyType);
					}
					if (value == null)
						continue;
					try
					{
						property.SetValue(obj, value, null);
					}
					catch (TargetInvocationException ex)
					{
						Logger.Instance.ShowException(new XmlException(attribute.Name + "=\"" + attribute.Value + "\" : " + ex.InnerException.Message, ex.InnerException), Logger.eLogMode.Debug, false);
						if (obj is IXmlGenerable)
							((IXmlGenerable)obj).FromXmlSuccessful = false;
					}
				}
				catch (Exception ex)
				{
					// A value of a form the property's type can't read is skipped.
					Logger.Instance.ShowException(new XmlException(attribute.Name + "=\"" + attribute.Value + "\" : " + ex.Message, ex), Logger.eLogMode.Debug, false);
				}
			}
		}

		private static PropertyInfo FindProperty(PropertyInfo[] properties, string name)
		{
			foreach (PropertyInfo property in properties)
			{
				if (property.CanWrite && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0 && String.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
					return property;
			}
			return null;
		}

		#endregion

		#region elements

		/// <summary>
		/// Writes obj as an element named by its type, holding what its ToXmlCallBack writes.
		/// </summary>
		public static void WriteObjectoToXml(object obj, XmlTextWriter w)
		{
			w.WriteStartElement(obj.GetType().Name);
			IXmlGenerable generable = obj as IXmlGenerable;
			IXmlGenerableCollection collection = obj as IXmlGenerableCollection;
			if (generable != null)
			{
				WriteAttribute(obj, KeyAttribute, generable.Key, w);
				generable.ToXmlCallBack(obj, w);
			}
			else if (collection != null)
			{
				WriteAttribute(obj, KeyAttribute, collection.Key, w);
				collection.ToXmlCallBack(obj, w);
			}
			w.WriteEndElement();
		}

		/// <summary>
		/// Writes the collection as an element named by its type, then its items.
		/// </summary>
		public static void WriteCollectionToXml(IEnumerable collection, XmlTextWriter w)
		{
			w.WriteStartElement(collection.GetType().Name);
			IXmlGenerableCollection generable = collection as IXmlGenerableCollection;
			if (generable != null)
			{
				WriteAttribute(generable, KeyAttribute, generable.Key, w);
				generable.ToXmlCallBack(collection, w);
			}
			foreach (object item in collection)
				ToXml(item, w);
			w.WriteEndElement();
		}

		/// <summary>
		/// Writes the items of list inside an element called name.
		/// </summary>
		public static void WriteToXml<T>(IEnumerable<T> list, string name, XmlTextWriter w) where T : IXmlGenerable
		{
			w.WriteStartElement(name);
			if (list != null)
			{
				foreach (T item in list)
					item.ToXml(w);
			}
			w.WriteEndElement();
		}

		/// <summary>
		/// Reads into list the items of the child element called name of node.
		/// </summary>
		public static void CallFromXml<T>(ICollection<T> list, string name, XmlNode node) where T : IXmlGenerable
		{
			XmlNode child = FindChild(node, name);
			if (child == null)
				return;
			foreach (XmlNode itemNode in child.ChildNodes)
			{
				if (itemNode.NodeType != XmlNodeType.Element)
					continue;
				T item = (T)Activator.CreateInstance(ResolveType(itemNode.Name, typeof(T)) ?? typeof(T), true);
				item.FromXml(itemNode, new XmlGenerableEvent());
				list.Add(item);
			}
		}

		/// <summary>
		/// Reads member (an IXmlGenerable or IXmlGenerableCollection) from the child element of
		/// node named by its type; false when node holds none.
		/// </summary>
		public static bool CallFromXmlFor(object member, XmlNode node)
		{
			if (member == null)
				return false;
			XmlNode child = FindChild(node, member.GetType().Name);
			if (child == null)
				return false;
			FromXml(member, child);
			return true;
		}

		/// <summary>
		/// Fills collection (emptied first) from node: its own members from the attributes, and an
		/// item for each child element that names type or a type derived from it; other elements
		/// (written beside the items, such as a rule collection's agent blocks) are skipped.
		/// </summary>
		public static void FillCollectionFromXml(object collection, Type type, XmlNode node)
		{
			if (node == null)
				return;
			if (collection is IXmlGenerableCollection)
				((IXmlGenerableCollection)collection).Clear();
			else
				((IList)collection).Clear();
			FillObjectFromXml(collection, node);
			AddItems(collection, type, node.ChildNodes);
		}

		/// <summary>
		/// Fills collection (emptied first) with an item for each element of nodes, of the type the
		/// element names.
		/// </summary>
		public static void FillCollectionFromXmlChildList(IXmlGenerableCollection collection, XmlNodeList nodes)
		{
			collection.Clear();
			AddItems(collection, collection.Type ?? typeof(IXmlGenerable), nodes);
		}

		/// <summary>
		/// Adds to collection an item for each element of nodes that names baseType or a type derived
		/// from it; other elements are skipped.
		/// </summary>
		private static void AddItems(object collection, Type baseType, XmlNodeList nodes)
		{
			foreach (XmlNode child in nodes)
			{
				if (child.NodeType != XmlNodeType.Element)
					continue;
				Type type = ResolveType(child.Name, baseType);
				if (type == null)
				{
					Logger.Instance.OutputDebug("Unknown element {0} in {1}", child.Name, collection.GetType().Name);
					continue;
				}
				object item = Activator.CreateInstance(type, true);
				FromXml(item, child);
				Add(collection, item);
			}
		}

		private static XmlNode FindChild(XmlNode node, string name)
		{
			if (node == null)
				return null;
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == name)
					return child;
			}
			return null;
		}

		private static XmlNode FirstElement(XmlNode node)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
					return child;
			}
			return null;
		}

		/// <summary>
		/// The concrete type called name that derives from baseType, searched first in the
		/// assembly of baseType, then in every loaded assembly; null when there is none.
		/// </summary>
		private static Type ResolveType(string name, Type baseType)
		{
			string key = baseType.AssemblyQualifiedName + "|" + name;
			lock (_types)
			{
				Type found;
				if (_types.TryGetValue(key, out found))
					return found;
				if (baseType.Name == name && !baseType.IsAbstract && !baseType.IsInterface)
					found = baseType;
				List<Assembly> assemblies = new List<Assembly>();
				assemblies.Add(baseType.Assembly);
				assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
				foreach (Assembly assembly in assemblies)
				{
					if (found != null)
						break;
					foreach (Type type in GetTypes(assembly))
					{
						if (type != null && type.Name == name && !type.IsAbstract && !type.IsInterface && baseType.IsAssignableFrom(type))
						{
							found = type;
							break;
						}
					}
				}
				_types[key] = found;
				return found;
			}
		}

		private static Type[] GetTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				return ex.Types;
			}
		}

		private static void ToXml(object obj, XmlTextWriter w)
		{
			if (obj is IXmlGenerable)
				((IXmlGenerable)obj).ToXml(w);
			else if (obj is IXmlGenerableCollection)
				((IXmlGenerableCollection)obj).ToXml(w);
		}

		private static void FromXml(object obj, XmlNode node)
		{
			if (obj is IXmlGenerable)
				((IXmlGenerable)obj).FromXml(node, new XmlGenerableEvent());
			else if (obj is IXmlGenerableCollection)
				((IXmlGenerableCollection)obj).FromXml(node, new XmlGenerableEvent());
			else
				FillObjectFromXml(obj, node);
		}

		private static void Add(object collection, object item)
		{
			if (collection is IXmlGenerableCollection)
				((IXmlGenerableCollection)collection).Add(item);
			else
				((IList)collection).Add(item);
		}

		#endregion

		#region documents

		/// <summary>
		/// The document of obj: the DalsaVio root holding the element of obj.
		/// </summary>
		public static byte[] SaveConfigurationToByteArray(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (XmlTextWriter w = new XmlTextWriter(ms, new UTF8Encoding(false)))
				{
					w.WriteStartDocument();
					w.WriteStartElement(RootName);
					w.WriteAttributeString(ConsoleAttribute, ConsoleVersion);
					ToXml(obj, w);
					w.WriteEndElement();
					w.WriteEndDocument();
				}
				return ms.ToArray();
			}
		}

		public static void SaveConfiguration(object obj, string fileName)
		{
			File.WriteAllBytes(fileName, SaveConfigurationToByteArray(obj));
		}

		/// <summary>
		/// The DalsaVio root of the document in a file, or in a buffer; null when it can't be read.
		/// </summary>
		public static XmlNode GetDalsaVioNode(string fileName)
		{
			try
			{
				XmlDocument document = new XmlDocument();
				document.Load(fileName);
				return document.DocumentElement;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
				return null;
			}
		}

		public static XmlNode GetDalsaVioNode(byte[] data)
		{
			try
			{
				XmlDocument document = new XmlDocument();
				using (MemoryStream ms = new MemoryStream(data))
					document.Load(ms);
				return document.DocumentElement;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
				return null;
			}
		}

		/// <summary>
		/// Reads obj from a document (a file name, a buffer, or its DalsaVio node); false when it
		/// can't be read.
		/// </summary>
		public static bool LoadConfiguration(object obj, string fileName, XmlGenerableEvent ev = null)
		{
			return LoadConfiguration(obj, GetDalsaVioNode(fileName), ev);
		}

		/// <summary>
		/// Reads obj from a file written by a console of version at least minimumVersion (its
		/// Console attribute); false for an older file, which needs migrating first.
		/// </summary>
		public static bool LoadConfiguration(object obj, string fileName, Version minimumVersion)
		{
			XmlElement root = GetDalsaVioNode(fileName) as XmlElement;
			Version version;
			if (root == null || !Version.TryParse(root.GetAttribute(ConsoleAttribute), out version) || version < minimumVersion)
				return false;
			return LoadConfiguration(obj, root);
		}

		public static bool LoadConfiguration(object obj, byte[] data, XmlGenerableEvent ev = null)
		{
			return data != null && LoadConfiguration(obj, GetDalsaVioNode(data), ev);
		}

		public static bool LoadConfiguration(object obj, XmlNode node, XmlGenerableEvent ev = null)
		{
			if (node == null)
				return false;
			if (node is XmlDocument)
				node = ((XmlDocument)node).DocumentElement;
			XmlNode element = node != null && node.Name == RootName ? FirstElement(node) : node;
			if (element == null)
				return false;
			try
			{
				if (obj is IXmlGenerable)
				{
					((IXmlGenerable)obj).FromXml(element, ev ?? new XmlGenerableEvent());
					return ((IXmlGenerable)obj).FromXmlSuccessful;
				}
				FromXml(obj, element);
				return true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
				return false;
			}
		}

		/// <summary>
		/// Reads obj from the first element of document named by its type that has its Key.
		/// </summary>
		public static bool LoadSingleConfiguration(object obj, XmlDocument document)
		{
			string key = obj is IXmlGenerable ? ((IXmlGenerable)obj).Key : obj is IXmlGenerableCollection ? ((IXmlGenerableCollection)obj).Key : null;
			foreach (XmlElement element in document.GetElementsByTagName(obj.GetType().Name))
			{
				if (key == null || element.GetAttribute(KeyAttribute) == key)
				{
					FromXml(obj, element);
					return true;
				}
			}
			return false;
		}

		public static T CloneXmlGenerable<T>(T obj) where T : IXmlGenerable
		{
			T clone = (T)Activator.CreateInstance(obj.GetType(), true);
			LoadConfiguration(clone, SaveConfigurationToByteArray(obj));
			return clone;
		}

		public static void MemoryToFileStream(string fileName, MemoryStream stream)
		{
			File.WriteAllBytes(fileName, stream.ToArray());
		}

		#endregion

		#region checksums

		/// <summary>
		/// MD5 of the document of obj.
		/// </summary>
		public static byte[] GetMd5(object obj)
		{
			using (MD5 md5 = MD5.Create())
				return md5.ComputeHash(SaveConfigurationToByteArray(obj));
		}

		/// <summary>
		/// Keeps the document of obj in its Data and returns its MD5.
		/// </summary>
		public static byte[] GenerateDataAndGetMd5(IXmlGenerable obj)
		{
			obj.Data = SaveConfigurationToByteArray(obj);
			using (MD5 md5 = MD5.Create())
				return md5.ComputeHash(obj.Data);
		}

		/// <summary>
		/// MD5 of obj written by the XmlSerializer (its Xml* attributes).
		/// </summary>
		public static byte[] AutoGenerateDataAndGetMd5(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new XmlSerializer(obj.GetType()).Serialize(ms, obj);
				using (MD5 md5 = MD5.Create())
					return md5.ComputeHash(ms.ToArray());
			}
		}

		/// <summary>
		/// True when the checksums differ (or the old one is missing).
		/// </summary>
		public static bool NeedToIncrementVersion(byte[] oldMd5, byte[] newMd5)
		{
			if (oldMd5 == null || newMd5 == null || oldMd5.Length != newMd5.Length)
				return true;
			for (int i = 0; i < oldMd5.Length; i++)
			{
				if (oldMd5[i] != newMd5[i])
					return true;
			}
			return false;
		}

		#endregion
	}
}
