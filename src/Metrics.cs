/*
 * Forwards named analytics events to a native Android plugin through Android.android.Call, using
 * one-shot, start and end calls. Nothing is sent when running in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class Metrics : MonoBehaviour
{
    /// <summary>
    /// When true, each event name is also written to the Unity log before it is sent.
    /// </summary>
    bool logMetrics = false;
    public static Metrics Inst;
    /// <summary>
    /// Cleared in Awake in the editor, which turns every send, start and end into a no-op there.
    /// </summary>
    bool metricsActive = true;

    void Awake()
    {
        Inst = this;

        if (Application.isEditor)
            metricsActive = false;
    }

    public void SetPSDKListeners()
    {
    }

    void EndSession()
    {
    }

    /// <summary>
    /// Routes timed events to StartMetric and all other events to SendMetric.
    /// </summary>
    void PSDKLogEvent(string eventName, Dictionary<string, string> eventParams, bool timed)
    {
        if (timed)
        {
            StartMetric(eventName, eventParams);
        }
        else
        {
            SendMetric(eventName, eventParams);
        }
    }

    void SetNativeDictionary(Dictionary<string, string> eventParams)
    {
        // The native dictionary is cleared first, so parameters from an earlier event never carry
        // over; null parameters leave it empty.
        Android.android.Call("ResetMetricDictionary");
        if (eventParams != null)
        {
            foreach (KeyValuePair<string, string> kVp in eventParams)
            {
                Android.android.Call("AddToMetricDictionary", kVp.Key, kVp.Value);
            }
        }
    }

    public void SendMetric(string eventName)
    {
        SendMetric(eventName, null);
    }

    public void SendMetric(string eventName, Dictionary<string, string> eventParams)
    {
        if (metricsActive)
        {
            if (!Application.isEditor)
            {
                if (logMetrics)
                {
                    Debug.Log("Metric: " + eventName);
                }

                // The dictionary has to be filled before LogEvent, which sends the event with its
                // parameters.
                SetNativeDictionary(eventParams);
                Android.android.Call("LogEvent", eventName);
            }
        }
    }


    public void StartMetric(string eventName)
    {
        StartMetric(eventName, null);
    }

    public void StartMetric(string eventName, Dictionary<string, string> eventParams)
    {

        if (metricsActive)
        {
            if (!Application.isEditor)
            {
                if (logMetrics)
                {
                    Debug.Log("Metric: " + eventName);
                }

                Android.android.Call("LogEventStart", eventName);
            }
        }
        else
        {
            return;
        }
    }

    public void EndMetric(string eventName)
    {
        EndMetric(eventName, null);
    }

    public void EndMetric(string eventName, Dictionary<string, string> eventParams)
    {

        if (metricsActive)
        {
            if (!Application.isEditor)
            {
                if (logMetrics)
                {
                    Debug.Log("Metric: " + eventName);
                }

                Android.android.Call("LogEventEnd", eventName);
            }
        }
        else
        {
            return;
        }
    }
}
