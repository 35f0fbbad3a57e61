/*
 * Loads JSON-backed data lists by merging a saved list with a default JSON array, and rebuilds the
 * purchased-item list against freshly loaded goods. InitDataList picks the starting list: saved
 * data, an existing list, or the defaults alone. GetPatch then aligns that list with the default
 * array by position. SetupPurchasedItems matches saved purchases to the loaded goods by Index.
 */
using System;
using System.Collections.Generic;
using BackendClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AssemblyCSharp;

public class SerializationManager {
    public static JToken GetDefaultJsonElementAt(int index, string json)
    {
        JArray root = JArray.Parse(json);
        // An index past the end gives null, which GetPatch treats as an element to remove.
        return root.Count > index ? root[index] : null;
    }

    private static int GetNumOfElementsInJson(string json)
    {
        JArray root = JArray.Parse(json);
        return root.Count;
    }

    /// <summary>
    /// The list is changed in place and returned. Each call to GetDefaultJsonElementAt parses the
    /// whole patch string again.
    /// </summary>
    private static List<T> GetPatch<T>(List<T> obj, string patch) {
        JsonSerializerSettings options = new JsonSerializerSettings {
            ObjectCreationHandling = ObjectCreationHandling.Reuse,
            NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore,
        };

        JsonMergeSettings settings = new JsonMergeSettings()
        {
            MergeArrayHandling = MergeArrayHandling.Merge,
            MergeNullValueHandling = MergeNullValueHandling.Ignore,
        };

        List<T> removeList = new List<T>(); 
        for (int i = 0; i < obj.Count; i++) {
            var element = GetDefaultJsonElementAt(i, patch);
            if (element != null) {
                JObject oldStage = JObject.Parse(JsonConvert.SerializeObject (obj[i]));
                // Patch values overwrite the serialized element's properties, null patch values
                // are skipped, and arrays merge by index. Properties that exist only in the old
                // element survive.
                oldStage.Merge(JObject.Parse(element.ToString()), settings);
                var newStage = oldStage.ToString();
                obj[i] = JsonConvert.DeserializeObject<T>(newStage, options);
            } else {
                // Elements are collected here and removed after the loop, so the positions used
                // for matching stay aligned with the patch.
                removeList.Add(obj[i]);
            }
        }

        int num = GetNumOfElementsInJson (patch);
        // Patch entries beyond the list's length are appended. A 3-element list patched with 4
        // elements gains the 4th as a new item; with 2 patch elements, the 3rd item is removed.
        if (num > obj.Count) {
            for (int i = obj.Count; i < num; i++) {
                obj.Add(JsonConvert.DeserializeObject<T>(GetDefaultJsonElementAt(i, patch).ToString(), options));
            }
        }

        foreach (T x in removeList) {
            obj.Remove(x);
        }
			
        return obj;
    }

    public static List<T> InitDataList<T>(List<T> objectToLoad, string defaultDataString, string savedDataString) {
        if (string.IsNullOrEmpty(savedDataString))
        {
            return InitDataList<T>(objectToLoad, defaultDataString);
        }
        // The saved list is the base and the defaults are merged over it. Any property present in
        // the defaults replaces the saved value, and the default array decides the final length.
        return GetPatch<T>(JsonConvert.DeserializeObject<List<T>>(savedDataString), defaultDataString);
    }

    public static List<T> InitDataList<T>(List<T> objectToLoad, string defaultDataString) {
        if (objectToLoad != null)
        {
            return GetPatch<T>(objectToLoad, defaultDataString);
        }
        return JsonConvert.DeserializeObject<List<T>>(defaultDataString);
    }

    /// <summary>
    /// The saved list is modified and returned. For example, saved purchases with Index 2 and 7,
    /// against goods that contain only Index 2, return one entry: loaded good 2 with IsPurchased
    /// set. Entry 7 is marked unpurchased and removed.
    /// </summary>
    public static List<VirtualGood> SetupPurchasedItems(List<VirtualGood> savedPurchases, List<VirtualGood> deserializedPurchases)
    {
        List<int> validPurchaseIndicies = new List<int>(); 
        foreach (VirtualGood purchasedItem in savedPurchases)
        {
            VirtualGood valid = deserializedPurchases.Find(x => x.Index == purchasedItem.Index);
            if (valid != null)
            {
                valid.IsPurchased = true;
                validPurchaseIndicies.Add(purchasedItem.Index);
            }
            else
            {
                purchasedItem.IsPurchased = false;
            }
        }

        foreach (int index in validPurchaseIndicies)
        {
            int purchaseIdx = savedPurchases.FindIndex(x => x.Index == index);
            savedPurchases[purchaseIdx] = deserializedPurchases.Find(x => x.Index == index);
        }

        savedPurchases.RemoveAll(x => !x.IsPurchased);
        return savedPurchases;
    }
}
