/*
 * Holds one log category: its identifiers, its column layout and its list of filters, and turns
 * the enabled filters into output. GenerateDump and ToConfBuffer walk the same filter list and
 * skip any filter whose State is not Enabled. They pass the category's column length to each
 * filter, so every filter works from the same layout. FilterDump pairs a location name with a
 * memory stream that its owner disposes.
 */
namespace DalsaVio.VelraBex._Types {
    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
    using DalsaVio._Controls;
    using DalsaVio._Utils;
    
    [ImageIndex(167)]
    public sealed class LogCategory {
        
        private uint _ID;
        
        private string _Name = String.Empty;
        
        private string _FileName = String.Empty;
        
        /// <summary>
        /// Starts at 1 and is passed unchanged to every filter in GenerateDump and ToConfBuffer.
        /// </summary>
        private uint _ColumnLength = 1;
        
        /// <summary>
        /// Exposed through a getter only, so callers change this list in place but cannot replace
        /// it; the same holds for _Filters.
        /// </summary>
        private ArrayList _ColumnText = new ArrayList();
        
        private DalsaVioCollectionBase _Filters = new DalsaVioCollectionBase();
        
        public LogCategory() {
        }
        
        [System.ComponentModel.Browsable(false)]
        public uint ID {
            get {
                return _ID;
            }
            set {
                _ID = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string Name {
            get {
                return _Name;
            }
            set {
                _Name = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string FileName {
            get {
                return _FileName;
            }
            set {
                _FileName = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public uint ColumnLength {
            get {
                return _ColumnLength;
            }
            set {
                _ColumnLength = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public ArrayList ColumnText {
            get {
                return _ColumnText;
            }
        }
        
        [LocalizableName("Logs"),
         System.ComponentModel.Browsable(false)]
        public DalsaVioCollectionBase Filters {
            get {
                return _Filters;
            }
        }
        
        /// <summary>
        /// Linear search by Equals that returns the first matching index, or -1 when nothing
        /// matches; entries that are not FilterParams are skipped rather than compared.
        /// </summary>
        public int FilterFind(FilterParams filter) {
            for(int i = 0; i < Filters.Count; i++) {
                FilterParams current = Filters[i] as FilterParams;
                if(current != null && current.Equals(filter))
                    return i;
            }
            return -1;
        }
        
        public void GenerateDump(List<FilterDump> collection) {
            foreach(FilterParams filter in _Filters) {
                // Disabled filters add nothing; e.g. of three filters with only the second
                // enabled, GenerateFilterDump is called once.
                if(filter.State == eState.Enabled)
                    filter.GenerateFilterDump(collection, _ColumnLength);
            }
        }
        
        /// <summary>
        /// buffer is passed by ref, and each enabled filter extends it in turn.
        /// </summary>
        public void ToConfBuffer(ref string buffer, string loc) {
            // On an exception the error is shown to the user and the loop stops; text already
            // written by earlier filters stays in buffer.
            try {
                foreach(FilterParams filter in _Filters) {
                    if(filter.State == eState.Enabled)
                        filter.ToConfBuffer(ref buffer, loc, _ColumnLength);
                }
            } catch(Exception e) { Logger.Instance.ShowException(e, Logger.eLogMode.LOG_MSGBOX_USER); }
        }
    }
    
    public class FilterDump : IDisposable {
        
        private string _loc = String.Empty;
        
        /// <summary>
        /// Created with the object, so Mstream is usable right after construction until Dispose.
        /// </summary>
        private MemoryStream _mstream = new MemoryStream();
        
        public FilterDump(string loc) {
            _loc = loc;
        }
        
        [System.ComponentModel.Browsable(false)]
        public string Loc {
            get {
                return _loc;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public MemoryStream Mstream {
            get {
                return _mstream;
            }
        }
        
        /// <summary>
        /// Flushes and closes the stream, then clears the field so a second Dispose does nothing;
        /// afterwards Mstream returns null.
        /// </summary>
        public void Dispose() {
            if(_mstream != null) {
                _mstream.Flush();
                _mstream.Close();
                _mstream = null;
            }
            GC.SuppressFinalize(this);
        }
    }
}
