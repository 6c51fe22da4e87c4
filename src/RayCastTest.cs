/*
 * Debug helper for the hammer item. Every frame it draws a debug ray. Only in the UseHammerItem
 * state, a left click casts a ray from the main camera through a fixed screen point and logs the
 * hit point and the tile container's name.
 */
using UnityEngine;

public class RayCastTest : MonoBehaviour 
{
    private RayCaster _rayCaster;

    public RayCastTest()
        : base()
    {

    }

    void Update()
    {
        Debug.DrawRay(new Vector3(-0.64f, -9.15f, 0), new Vector3(0, 0, 1));

        if (TileGameManager.Instance.gameStateEnum != GameStateEnum.UseHammerItem)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            int layerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);

            Ray ray = Camera.main.ScreenPointToRay(new Vector3(-0.64f, -9.15f, 0));

            RaycastHit hit;

            // A hit counts only within 100 units and only on the TileContainer layer.
            if (Physics.Raycast(ray, out hit, 100, layerMask))
            {
                Debug.Log(hit.point);

                if (hit.collider != null)
                {
                    TileContainerBase container = hit.transform.GetComponent<TileContainerBase>();

                    Debug.Log(container.name);
                }
            }
        }        
    }

}
