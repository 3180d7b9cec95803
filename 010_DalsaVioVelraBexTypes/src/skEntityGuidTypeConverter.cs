/*
 * Turns Guid properties that refer to entities into display names, XML strings and pick lists.
 * Each Guid is resolved against the collection GetEntities picks from the concrete converter's
 * runtime type, and unlisted types get null, which makes lookups return null and lists empty.
 * Lookup errors are logged to file and become null or empty results instead of exceptions.
 * CanConvertFrom always answers false, though ConvertFrom still parses Guid strings.
 */
namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Utils;
    using DalsaVio._Types;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using DalsaVio._Localization;

    public abstract class skEntityGuidTypeConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public static skEntityCollection GetEntities(Type type)
        {
            // Compares exact types, so a further subclass of one of these converters gets no
            // collection.
            if (type == typeof(skPolicyTypeConverter))
			{
				return TypeCore.Instance.Policies;
			}
			if (type == typeof(skConfigurationTypeConverter))
			{
				return TypeCore.Instance.Configurations;
			}
			if (type == typeof(skTestTypeConverter))
			{
				return TypeCore.Instance.UserDefinedTests;
			}
			if (type == typeof(skActionTypeConverter))
			{
				return TypeCore.Instance.UserDefinedActions;
			}
			if (type == typeof(skBatchTypeConverter))
			{
				return TypeCore.Instance.UserDefinedBatchs;
			}
            if (type == typeof(skCipherTypeConverter))
			{
                return TypeCore.Instance.CipherPolicies;
			}
			if (type == typeof(skAntivirusTypeConverter))
			{
				return TypeCore.Instance.AvConfigurations;
			}
            if (type == typeof(skAgentCollectionTypeConverter))
			{
                return TypeCore.Instance.AgentCollections;
			}
            return null;
        }

        public static skEntity GetEntity(Guid value, Type type)
        {
            try
            {
                skEntityCollection entities = GetEntities(type);
                // An empty collection skips the indexer and gives null.
                if ((type != null) && (entities != null) && (entities.Count > 0))
                {
                    return GetEntity(value, entities);
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.FileOnly);
            }
            return null;
        }

        public static skEntity GetEntity(Guid value, skEntityCollection entities)
        {
            try
            {
                if ((entities != null) && (entities.Count > 0))
                {
                    // Any exception from the Guid indexer is logged to file only and gives null.
                    return entities[value];
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.FileOnly);
            }
            return null;
        }

        public static string ConvertTo(Guid value, Type type)
        {
            try
            {
                skEntity entity = GetEntity(value,type);
                // A matching entity gives its name; Guid.Empty with no match gives the localized
                // "(none)" text; any other unmatched Guid gives an empty string.
                if (entity != null)
                {
                    return entity.Name;
                }
                if(value == Guid.Empty)
                    return Messages.GetString("(none)");
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.FileOnly);
            }
            return string.Empty;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // destinationType is ignored, and value must be a boxed Guid: null throws
            // NullReferenceException and any other type throws InvalidCastException.
            return ConvertTo((Guid)value, GetType());
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // value as string is null for non-strings, and new Guid throws for null or badly
            // formed text; a valid Guid with no matching entity maps to Guid.Empty.
            skEntity entity = GetEntity(new Guid(value as string), GetType());
            if (entity == null)
            {
                return Guid.Empty;
            }
            return entity.Guid;
        }

        public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A Guid with no entity in the collection is written as the empty Guid, so a reference
            // whose entity is gone is not stored.
            skEntity entity = GetEntity((Guid)value, GetType());
            if (entity == null)
            {
                return Guid.Empty.ToString();
            }
            return entity.Guid.ToString();
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList list = new ArrayList();
            skEntityCollection entities = GetEntities(GetType());
            if (entities != null)
            {
                foreach (skEntity entity in entities)
                {
                    // Only entities in normal status are offered, and unlike the empty-Guid
                    // variant no Guid.Empty choice is added.
                    if (entity.Status == eStatus._normal)
                    {
                        list.Add(entity.Guid);
                    }
                }
            }
            return new StandardValuesCollection(list);
        }
    }
}
