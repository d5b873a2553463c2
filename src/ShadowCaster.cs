/*
 * Keeps a pooled shadow sprite, detached from this object, on the ground line under it. Each late
 * update it follows the object's x, sits 50 behind in z, and fades from full opacity at ground
 * level to none 800 units above. It is hidden when the object is at or below y -650. enable,
 * disable and OnPool toggle or park the shadow, and updateScale rescales from the sprite's first
 * scale.
 */
using UnityEngine;
public class ShadowCaster : MonoBehaviour
{
    [SerializeField]
    float groundLevel = -625;
    [SerializeField]
    GameObject ShadowOriginal;
    public float scale =1;
    tk2dSprite shadowSprt;

    Transform tr;
    Transform mytr;
    Color color;
    Renderer rend;
    Vector3 scl;

    void Awake()
    {
        // Quality below 3 disables the caster and hides its shadow, and enable and OnEnable keep it
        // off.
        if (GameMaster.settings.quality < 3) enabled = false;
        // Default Color is black, so only alpha changes below.
        color = new Color();
        shadowSprt = Pooled.instantiate(ShadowOriginal).GetComponent<tk2dSprite>();
        scl = shadowSprt.scale;
        shadowSprt.scale *= scale;
        rend = shadowSprt.GetComponent<Renderer>();
        if (!enabled) rend.enabled = false;
        tr = shadowSprt.transform;
        mytr = transform;
        // Detached so the shadow keeps its own y instead of moving with this object.
        tr.parent = null;
        Vector3 pos = tr.position;
        pos.x = mytr.position.x;
        tr.position = pos;
    }

    void LateUpdate()
    {

        Vector3 pos = tr.position;
        float dif;
        pos.x = mytr.position.x;
        pos.y = groundLevel;
        pos.z = mytr.position.z + 50;
        tr.position = pos;
        dif = mytr.position.y - groundLevel;
        if (mytr.position.y > -650)
        {
            // E.g. 400 units above ground gives alpha 0.5.
            color.a = Mathf.Clamp01(1 - dif / 800);
        }
        else color.a = 0;
        shadowSprt.color = color;
        if (rend.enabled != (color.a > 0)) rend.enabled = (color.a > 0);
    }

    public void disable()
    {
        rend.enabled = false;
        enabled = false;
    }

    public void enable()
    {
        if (GameMaster.settings.quality < 3) return;
        rend.enabled = true;
        enabled = true;
    }

    void OnEnable()
    {
        if (GameMaster.settings.quality < 3) enabled = false;
    }

    public void OnPool()
    {
        // Parks the shadow far off-screen while this object is pooled.
        if (tr)
            tr.position = new Vector3(-10000, -10000, -10000);
    }

    internal void updateScale(float p)
    {
        scale = p;
        // Scales from the scale saved in Awake, so repeated calls don't compound.
        shadowSprt.scale = scl * p;
    }
}
