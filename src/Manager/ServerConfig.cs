/*
 * Holds server settings parsed from JSON text by Init and looks them up by key.
 */
using UnityEngine;
using SimpleJSON;

namespace Manager
{
    class ServerConfig
    {
        private static JSONClass data;
        public static void Init(string _textData)
        {
            data = JSONNode.Parse(_textData) as JSONClass;
        }

        public static string getConfigValue(string _key, string _defValue = "")
        {
            // Before Init, or when the root is not a JSON object, every lookup returns the
            // default.
            if (data == null || data[_key] == null)
            {
                return _defValue;
            }

            return data[_key].Value;
        }
     

    }
}
