/*
 * Base for data managers. CreateDataFromJson builds an id-keyed lookup from a JSON array of
 * records.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace tdpvp {
    public abstract class BaseManager {
        public static Dictionary<int, T> CreateDataFromJson<T>(string keyName, string jsonData) {
            Dictionary<int, T> dataDic = new Dictionary<int, T>();
            var data = JsonConvert.DeserializeObject<List<T>>(jsonData);
            for (int i = 0; i < data.Count; i++) {
                // keyName must name a public field holding an int, and a duplicate key value makes
                // Dictionary.Add throw.
                Object value = data[i].GetType().GetField(keyName).GetValue(data[i]);
                dataDic.Add((int)value, data[i]);
            }
            return dataDic;
        }
        public abstract void SetDataFromJson(string key, string jsonData);
    }
}
