/*
 * Adapter that, on each enable, adds every object of the subclass's dataSource as a key and then
 * creates or refreshes the rows.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
    public abstract class ListAdapter: Adapter
    {
        /*
         Sublasses must override this property to provide different data
        */
        protected abstract List<object> dataSource
        {
            get;
        }

        public override void ParseData(object data)
        {
            // Objects already keyed are skipped, so repeated enables keep their existing rows.
            // Keys that have left the source are not removed here.
            foreach(object obj in data as List<object>)
            {
                if(!dataWithAdapterViewDict.ContainsKey(obj))
                {
                    dataWithAdapterViewDict.Add(obj, null);
                }
            }
        }

        protected virtual void OnEnable()
        {
            ParseData(dataSource);
            UpdateViewsForData();
        }
    }
}
