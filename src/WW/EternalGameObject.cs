/*
 * Lazily creates one shared GameObject named "AuxiliaryObj" and returns it on later calls.
 * Creating it also disables screen sleep. A destroyed object compares equal to null in Unity, so
 * it is recreated.
 */
using UnityEngine;



namespace WW {
   public class EternalGameObject 
    {
        private static GameObject eternalObj;

        public static GameObject getInstance()
        {
            if (eternalObj==null)
            {
                eternalObj = new GameObject();
                eternalObj.name = "AuxiliaryObj";
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
          

            return eternalObj;
        }
        
    }
}
