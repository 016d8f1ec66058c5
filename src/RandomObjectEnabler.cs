/*
 * When it wakes, turns off every listed object, then turns on a random number of them, between
 * minAmount and maxAmount inclusive, with no object picked twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomObjectEnabler : MonoBehaviour {

    public GameObject[] gameObjects;
    public int minAmount;
    public int maxAmount;

    void Awake() {
        List<GameObject> tempList = new List<GameObject>(gameObjects);

        // The int overload of Random.Range excludes its upper bound, so the +1 makes maxAmount
        // reachable; min 2 and max 4 give 2, 3 or 4.
        int amountToEnable = Random.Range(minAmount, maxAmount + 1);

        foreach(GameObject go in gameObjects) {
            go.SetActive(false);
        }
        while(amountToEnable > 0) {
            // Stops early when more objects are requested than the list holds.
            if(tempList.Count == 0) {
                break;
            }
            GameObject go = tempList[Random.Range(0, tempList.Count)];
            // Removing the chosen object stops it from being picked again.
            tempList.Remove(go);
            go.SetActive(true);

            amountToEnable--;
        }
    }
}
