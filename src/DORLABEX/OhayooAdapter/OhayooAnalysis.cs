/*
 * Sends analytics events to the SDK's app log. Events raised before the SDK is initialized are
 * queued. The queue is flushed when OnOhayooInitSuccess is called, or ahead of the next event sent
 * after initialization. The Conditional attribute drops calls to the public methods unless
 * DLIF_OHY is defined where the call is compiled.
 */
#define DLIF_OHY

using System.Collections.Generic;
using System.Diagnostics;
using DORLABEX.SimpleJSON;
using ByteDance.Union;


namespace DORLABEX.OhayooAdapter
{
    public class OhayooAnalysis
    {
        [Conditional("DLIF_OHY")]
        public static void Event(string eventName, params object[] args)
        {
            JSONObject jsonArgs = new JSONObject();
            // args are read as key/value pairs, so their count must be even. For example,
            // ("level", 3, "gold", 10) becomes {"level":"3","gold":"10"}, with every value stored
            // as a string.
            for (int i = 0; i < args.Length; i += 2)
            {
                jsonArgs[args[i].ToString()] = args[i + 1].ToString();
            }

            Event(eventName, jsonArgs);
        }

        [Conditional("DLIF_OHY")]
        public static void Event(string eventName, JSONObject jsonArgs)
        {
            if (OhayooSdkAdapter.initialized)
            {
                // Flushing first keeps queued events ahead of the new one.
                ProcessPending();
                SendEvent(eventName, jsonArgs.ToString());
            }
            else
            {
                EnqueueEvent(eventName, jsonArgs);
            }
        }

        private class EventData
        {
            public string eventName;
            public JSONObject eventData;
        }

        /// <summary>
        /// Created on the first queued event and set back to null after each flush.
        /// </summary>
        private static Queue<EventData> eventQueue = null;
        
        [Conditional("DLIF_OHY")]
        public static void OnOhayooInitSuccess()
        {
            ProcessPending();
        }

        private static void EnqueueEvent(string name, JSONObject data)
        {
            EventData evt = new EventData();
            evt.eventName = name;
            evt.eventData = data;
            if (null == eventQueue)
            {
                eventQueue = new Queue<EventData>();
            }
            eventQueue.Enqueue(evt);
        }

        private static void ProcessPending()
        {
            if (eventQueue != null)
            {
                while (eventQueue.Count > 0)
                {
                    EventData evt = eventQueue.Dequeue();
                    // An event queued with null data is sent as "{}".
                    SendEvent(evt.eventName, evt.eventData != null ? evt.eventData.ToString() : "{}");
                }
                eventQueue = null;
            }
        }

        private static void SendEvent(string name, string data)
        {
            LGSDKCore.AppLogService.OnEventV3(name, data);
        }
    }
}
