/*
 * Converter for batch references. Its pick list starts with Guid.Empty, followed by the Guids of
 * user-defined batches in normal status. If GetEntities returns no collection, the list is empty.
 */
namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Localization;
    using DalsaVio._Utils;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.ComponentModel;

    public sealed class skBatchTypeConverter : skEntityGuidTypeConverter
    {
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList list = new ArrayList();
            skEntityCollection entities = skEntityGuidTypeConverter.GetEntities(GetType());
            if (entities != null)
            {
                // Guid.Empty is offered only when the batch collection exists; ConvertTo shows it
                // as the localized "(none)" text.
                list.Add(Guid.Empty);
                foreach (skEntity entity in entities)
                {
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
