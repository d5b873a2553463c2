/*
 * Shifts this object so that the left edge of all its child renderers sits at its original local
 * x. It re-measures the bounds only on frames when the rotation hasn't changed, and it ignores
 * small changes.
 */
using UnityEngine;

public class LeftenMe: MonoBehaviour
{
   private Renderer[] allRenderers;
   private float originalX;
    private Vector2 lbds;
    private Quaternion lRot;
   
   private void Awake()
   {
      this.allRenderers = base.GetComponentsInChildren<Renderer>();	
      this.originalX = base.transform.localPosition.x;
   }
   
   private void LateUpdate()
   {
        Quaternion rot = base.transform.rotation;
        // While the rotation differs from the previous frame, the position is left alone.
        if (lRot == rot)
        {
            Vector2 bds = this.GetBounds();
            // A squared change above 3 (about 1.7 units) between the old and new min/max pairs
            // triggers a move.
            if ((bds - lbds).sqrMagnitude > 3)
            {
                lbds = bds;
                Vector3 localPosition = base.transform.localPosition;
                localPosition.x = this.originalX;
                // If the bounds start 12 units right of the pivot, x becomes originalX minus 12.
                localPosition.x -= bds.x;
                base.transform.localPosition = localPosition;
            }
        }
        lRot = rot;
   }
   
   private Vector2 GetBounds()
   {
        try
        {
            // These starting values are replaced by the first renderer's bounds. With no
            // renderers, the sentinels minus the position are returned.
            float minX = 10000f;
            float maxX = -10000f;
            int i = this.allRenderers.Length;
            while (i-- > 0)
            {
                minX = Mathf.Min(this.allRenderers[i].bounds.min.x, minX);
                maxX = Mathf.Max(this.allRenderers[i].bounds.max.x, maxX);
            
            }
            return new Vector2(minX - base.transform.position.x, maxX - base.transform.position.x);
        }
        catch
        {
            // The renderer list is rebuilt from the current children and the measurement is tried
            // again.
            this.allRenderers = base.GetComponentsInChildren<Renderer>();
            return GetBounds();
        }
   }
}
