/*
 * Moves its GameObject to the scene root once, when Unity first calls Start.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;
using Facebook.Unity;


public class SetParentNull : MonoBehaviour {
    // 開始時に自身の親要素をnullにする仕組み

    void Start()
    {
        // The default worldPositionStays keeps the object's world position and rotation.
        this.transform.SetParent(null);
    }


}
