/*
 * Creates one manager of type T on the first request from a Resources prefab named after T,
 * parents it under a shared GameManagers object kept across scene loads, and returns that cached
 * instance afterwards.
 */
using UnityEngine;

public class BaseGameManager<T> : MonoBehaviour where T:BaseGameManager<T> {

    static private T s_instance;
    
    static public T GetInstance() {
        if(s_instance == null) {
            GameObject prefab = Resources.Load(typeof(T).Name) as GameObject;
            // A missing prefab, or one without a T component, is only logged; null is returned and
            // the next call tries again.
            if(prefab == null || prefab.GetComponent<T>() == null) {
                Debug.LogError("Prefab for game manager " + typeof(T).Name + " is not found");
            }
            else {
                GameObject managerGO = GameObject.Find("GameManagers");
                
                if(managerGO == null)
                {
                    managerGO = new GameObject("GameManagers");
                    GameObject.DontDestroyOnLoad(managerGO);
                }
                    
                GameObject goInst = GameObject.Instantiate(prefab);
                goInst.transform.parent = managerGO.transform;
                s_instance = goInst.GetComponent<T>();
            }
        }
        return s_instance;
    }
}
