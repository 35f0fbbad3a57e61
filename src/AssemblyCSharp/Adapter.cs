/*
 * Base for views that map data objects to prefab rows parented under this object. Subclasses fill
 * dataWithAdapterViewDict with keys mapped to null through ParseData. UpdateViewsForData then
 * instantiates adapterPrefab for null entries and refreshes existing ones.
 * DestroyAllAdapterViewChildren destroys the child rows and empties the dictionary, so the next
 * parse rebuilds every row.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
    public abstract class Adapter : MonoBehaviour
    {
        public abstract void ParseData(object data);

        /// <summary>
        /// Keys are the data objects themselves; a null value marks a row not yet created.
        /// </summary>
        protected Dictionary<object, AdapterView> dataWithAdapterViewDict = new Dictionary<object, AdapterView>();
        public GameObject adapterPrefab;

        private AdapterView CreatePrefabForObject(object theObject)
        {
            GameObject theObj = Instantiate(adapterPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            AdapterView av = theObj.GetComponent<AdapterView>();

            if (av != null)
            {
                av.UpdateForData(theObject);
            }

            // Passing false keeps the prefab's local layout under this parent instead of its world
            // position.
            theObj.transform.SetParent(this.transform, false);

            return av;
        }

        public void UpdateViewsForData()
        {
            // Copies the keys first because assigning dictionary entries while enumerating it
            // would throw.
            List<object> keyList = new List<object>(dataWithAdapterViewDict.Keys);

            foreach(object key in keyList)
            {
                if(dataWithAdapterViewDict[key] == null)
                {
                    AdapterView av = CreatePrefabForObject(key);
                    dataWithAdapterViewDict[key] = av;
                }
                else
                {
                    dataWithAdapterViewDict[key].UpdateForData(key);
                }
            }
        }

        protected void DestroyAllAdapterViewChildren()
        {
            foreach (Transform child in this.transform)
            {
                if (child.GetComponent<AdapterView>() != null)
                {
                    Destroy(child.gameObject);
                }
            }

            dataWithAdapterViewDict.Clear();
        }
    }
}
