/*
 * Base for converters whose pick list puts Guid.Empty first, ahead of the Guids of normal-status
 * entities from the collection GetEntities maps the concrete converter type to.
 */
namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Utils;
    using System;
    using System.Collections;
    using System.ComponentModel;

    public abstract class skEntityEmptyGuidTypeConverter : skEntityGuidTypeConverter
    {
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList list = new ArrayList();
            skEntityCollection entities = skEntityGuidTypeConverter.GetEntities(GetType());
            if (entities != null)
            {
                // Added only when the collection exists, so a converter type with no mapping gives
                // an empty list.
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
