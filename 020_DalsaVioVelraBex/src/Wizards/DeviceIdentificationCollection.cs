/*
 * Keeps DeviceIdentification objects without duplicates and raises AfterAdd for each one actually
 * added. Add accepts only DeviceIdentification values and checks them with Exist, which scans the
 * stored items using DeviceIdentification.Equal. Only after that check does Add store the value
 * and call the handlers.
 */
namespace DalsaVio.VelraBex.Wizards
{
    using DalsaVio._Utils;
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;

    public sealed class DeviceIdentificationCollection : DalsaVioCollectionBase
    {
        private DeviceIdentificationAddEventHandler DelegateFunctionOnAfterAdd;

        public event DeviceIdentificationAddEventHandler AfterAdd
        {
            // The accessors are synchronized on the instance, so concurrent subscribe and
            // unsubscribe calls do not overwrite each other's handler list.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DelegateFunctionOnAfterAdd = (DeviceIdentificationAddEventHandler)MulticastDelegate.Combine(this.DelegateFunctionOnAfterAdd, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DelegateFunctionOnAfterAdd = (DeviceIdentificationAddEventHandler)MulticastDelegate.Remove(this.DelegateFunctionOnAfterAdd, value);
            }
        }

        public override void Add(object value)
        {
            DeviceIdentification identification = value as DeviceIdentification;
            // A null or non-DeviceIdentification value makes Exist return false and then fails the
            // type test, so it is dropped silently. A duplicate with the same product, vendor and
            // serial is also dropped, and no event is raised.
            if (!this.Exist(identification) && (identification is DeviceIdentification))
            {
                base.Add(value);
                if (this.DelegateFunctionOnAfterAdd != null)
                {
                    this.DelegateFunctionOnAfterAdd(identification);
                }
            }
        }

        public bool Exist(DeviceIdentification device)
        {
            if (device == null)
            {
                return false;
            }
            // Enumerates by hand and disposes in finally, as a foreach would. The scan is linear
            // in the number of items and stops at the first match.
            IEnumerator enumerator = base.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    DeviceIdentification identification = (DeviceIdentification)enumerator.Current;
                    if (device.Equal(identification))
                    {
                        return true;
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            return false;
        }
    }
}
