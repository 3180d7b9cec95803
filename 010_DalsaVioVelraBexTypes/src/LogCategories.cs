/*
 * Holds a database state and a list of log types as browsable properties; isOutted is true only
 * when dbState equals Outted.
 */
namespace DalsaVio.VelraBex._Types
{
    using System.Collections;
    using System.ComponentModel;

    public class LogCategories
    {
        private skEntity.eDBState _dbState;
        /// <summary>
        /// LogType hands out this list itself and has no setter, so callers fill it in place.
        /// </summary>
        private ArrayList _LogType = new ArrayList();

        [Browsable(true)]
        public bool isOutted
        {
            get
            {
                return (this._dbState == skEntity.eDBState.Outted);
            }
        }

        [Browsable(true)]
        public skEntity.eDBState dbState
        {
            get
            {
                return this._dbState;
            }
            set
            {
                this._dbState = value;
            }
        }

        [Browsable(true)]
        public ArrayList LogType
        {
            get
            {
                return this._LogType;
            }
        }
    }
}
