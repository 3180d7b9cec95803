/*
 * Narrows the batch converter's choices to raw Guids: Guid.Empty followed by each Guid in the
 * shared BatchList, in list order.
 */
using System;
using System.Collections;
using System.ComponentModel;

using DalsaVio._Types;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters
{    
    public class SKChallengeBatchConverter : SKBatchGuidTypeConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList collectionList = new ArrayList();

            // Guid.Empty always comes first, so a null BatchList yields only that value, and two
            // batches yield three values.
            collectionList.Add(Guid.Empty);

            if (BatchList != null)
            {
                foreach (SKGpo gpo in BatchList)
                {
                    collectionList.Add(gpo.Guid);
                }
            }

            return new StandardValuesCollection(collectionList);
        }
    }
}
