/*
 * Runs a car objective. While the camera follows this car, the minimap marker and the target
 * sphere point to nextPoint; otherwise the marker stays on the car itself. Coming within 5 units
 * of nextPoint completes the quest.
 */
using UnityEngine;

public class SitInCar : MonoBehaviour
{
    public Transform nextPoint;
    MeshRenderer meshSphere;

    private void Awake()
    {
        transform.SetParent(null);

        meshSphere = nextPoint.gameObject.GetComponent<MeshRenderer>();
        if (meshSphere)
            meshSphere.enabled = false;
    }

    void Update()
    {
        if (GetComponent<IndicateObjOnMap>()
            && Camera.main.transform.root.GetComponent<RCC_Camera>()
            && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled
            && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null
            && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == transform.GetInstanceID())
        {
            GetComponent<IndicateObjOnMap>().Mark.target = nextPoint;

            if (meshSphere)
                meshSphere.enabled = true;
        }
        else if (GetComponent<IndicateObjOnMap>())
        {
            GetComponent<IndicateObjOnMap>().Mark.target = transform;

            if (meshSphere)
                meshSphere.enabled = false;
        }

        if (Vector3.Distance(nextPoint.position, transform.position) < 5)
        {
            FindObjectOfType<BaseQuest>().Completed(true);
            // Removing only this component stops later frames from completing the quest again.
            Destroy(GetComponent<SitInCar>());
        }
    }
}
