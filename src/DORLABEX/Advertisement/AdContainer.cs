/*
 * Holds the bookkeeping for one ad: load state, load start and finish times, load and show
 * arguments and a session number. Subclasses free their resources in Destroy.
 */
using System;
using UnityEngine;

namespace DORLABEX.Advertisement
{
    public class AdContainer<TL, TP>
        where TL : ArgLoadAd
        where TP : ArgShowAd
    {
        public AdState state { get; set; }
        public DateTime loadStartTime { get; set; }
        public DateTime loadDoneTime;        
        public TL loadArg { get; set; }
        public TP playArg { get; set; }
        public int sessionID { get; set; }

        public virtual void Destroy()
        {
            
        }
    }
}
