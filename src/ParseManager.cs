/*
 * Keeps one shared remote configuration from the Parse SDK and reads typed values from it, with a
 * fallback supplied by the caller. FetchConfig first installs the cached config so reads work at
 * once, then starts an async fetch whose continuation swaps in the fresh config on success. Every
 * getter returns its default while config is null or when the key lookup fails.
 */
using UnityEngine;
using Parse;
using System;

public class ParseManager : MonoBehaviour {

    public static ParseConfig config = null;
    public static bool fetchedConfig;

    public static void FetchConfig(){
        config = ParseConfig.CurrentConfig;
        ParseConfig.GetAsync().ContinueWith(t => {
            if (t.IsFaulted)
            {
                Debug.Log("error: "+t.Exception);
                Debug.Log("Failed to fetch. Using Cached Config.");
            } else {
                Debug.Log("Config successfully updated");
                config = t.Result;
            }
            // This runs on both branches, so fetchedConfig means the attempt finished, not that it
            // succeeded.
            OnCompletedFetch();
        });
    }
    static void OnCompletedFetch(){
        fetchedConfig = true;
    }

    public static bool HasVariable(string variableName){
        object result = null;
        if(config != null){
            // The out value is thrown away; only whether the lookup succeeds matters.
            return config.TryGetValue<object>(variableName,out result);
        }
        return false;
    }

    public static string GetVariable(string variableName, string defaultValue){
        string result = defaultValue;
        if(config != null){
            bool worked = config.TryGetValue<string>(variableName,out result);
            if(!worked){
                Debug.Log ("Value "+variableName+" not found in Config");
                // A failed TryGetValue still has to assign its out parameter, so the default is
                // written back here.
                result = defaultValue;
            }
        }
        return result;
    }
    public static float GetVariable(string variableName, float defaultValue){
        float result = defaultValue;
        if(config != null){
            bool worked = config.TryGetValue<float>(variableName,out result);
            if(!worked){
                Debug.Log ("Value "+variableName+" not found in Config");
                result = defaultValue;
            }
        }
        return result;
    }
    public static bool GetVariable(string variableName, bool defaultValue){
        bool result = defaultValue;
        if(config != null){
            bool worked = config.TryGetValue<bool>(variableName,out result);
            if(!worked){
                Debug.Log ("Value "+variableName+" not found in Config");
                result = defaultValue;
            }
        }
        return result;
    }
}
