/*
 * Base for a row component that an Adapter refreshes by passing it a data object.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class AdapterView: MonoBehaviour
    {
        public abstract void UpdateForData(object data);
    }
}
