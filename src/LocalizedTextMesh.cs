/*
 * Switches a tk2d text mesh to Unity's built-in Arial TextMesh when the current language is on the
 * dynamic list, and switches back when it isn't. The language is checked at the end of the frame
 * in which the component is enabled. The fallback removes the MeshFilter, saves the renderer's
 * materials and adds a TextMesh and a width limiter; the reverse restores them. wasDynamic records
 * which mode is active, so each switch runs once.
 */
using System;
using System.Collections;
using UnityEngine;

public class LocalizedTextMesh:  MonoBehaviour
{ 
	/// <summary>
	/// These are the materials from before the fallback; they are restored when the bitmap font
	/// returns.
	/// </summary>
	private Material[] lastMaterial;

	private bool wasDynamic;

	private string lastText;

	private tk2dTextMesh tktm;

	private TextMesh tm;

	private Font _bFont;

	public Font BuiltinFont
	{
        get
        {
            if (this._bFont == null)
            {
                this._bFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
            }
            return this._bFont;
        }
	}
	
	private void Update()
	{
		// This runs only while a TextMesh exists, that is, in fallback mode. It copies any new
		// tk2d text across, so other code can keep writing to the tk2d component.
		if (this.tm != null && this.lastText != this.tktm.text)
		{
			this.lastText = this.tktm.text;
			this.tm.text = this.tktm.text;
		}
	}

    void Awake()
    {
        tktm = GetComponent<tk2dTextMesh>();
    }

    private void OnEnable()
    {
        base.StartCoroutine(OnLocalize0());
    }

    private IEnumerator OnLocalize0()
    {
        yield return new WaitForEndOfFrame();
        OnLocalize();
    }

    void OnLocalize()
    {
        // Fallback runs only when entering a listed language from bitmap mode, and the reverse
        // only when leaving one from fallback mode; other cases do nothing.
        if (needsDynamic(I2.Loc.LocalizationManager.CurrentLanguage) && !wasDynamic)
        {
            wasDynamic= true;
            FallbackToDynamicFont();
        }
        else if (!needsDynamic(I2.Loc.LocalizationManager.CurrentLanguage) && wasDynamic)
        {
            wasDynamic = false;
            UnFallbackToDynamicFont();
        }
        
    }

    void UnFallbackToDynamicFont()
    {
        if (tm == null)
        {
            return;
        }
        base.StartCoroutine(UnFallbackToDynamicFontCoroutine());
    }

   IEnumerator UnFallbackToDynamicFontCoroutine()
    {
        // fallback to mesh
        string oldText = tm.text;
        // These are destroyed immediately, so they are gone before the MeshFilter is added back in
        // the same call.
        DestroyImmediate(tm);
        DestroyImmediate(GetComponent<TextWidthLimiter>());
        MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
        tk2dTextMesh otkm = GetComponent<tk2dTextMesh>();
        // The tk2d component is attached to the new filter and mesh so that it renders again.
        otkm.meshFilter = meshFilter;
        meshFilter.sharedMesh = otkm.mesh;
       otkm.enabled = true;
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();

        meshRenderer.materials = lastMaterial;
        
        otkm.text = oldText;
        tm = null;
        yield return new WaitForEndOfFrame();
    }

    bool needsDynamic(string currentLanguage)
    {
        // The current language must exactly match one of these names; any other name keeps the
        // bitmap font.
        string[] languages = { "Russian", "Japanese", "Korean", "Chinese (Simplified)", "Chinese (Traditional)" };
        return Array.IndexOf(languages, currentLanguage) > -1;
    }

    void FallbackToDynamicFont()
    {
        base.StartCoroutine(FallbackToDynamicFontCoroutine());
    }

    IEnumerator FallbackToDynamicFontCoroutine()
    {
        // fallback to mesh
        DestroyImmediate(GetComponent<MeshFilter>());
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        // The existing materials are saved before the renderer switches to the Arial font
        // material.
        lastMaterial = meshRenderer.materials;
        Material[] mats = new Material[1];
        mats[0] = BuiltinFont.material;
        meshRenderer.materials = mats;

        tk2dTextMesh otm = GetComponent<tk2dTextMesh>();
        tm = gameObject.AddComponent<TextMesh>();
        float width = otm.wordWrapWidth;
        tm.fontSize = 30;
        tm.font = BuiltinFont;
        // The character size follows the tk2d scale and is truncated: a scale x of 0.1 gives 1.7,
        // which becomes 1.
        tm.characterSize = (int)(otm.scale.x * 17);
        tm.anchor = otm.anchor;
        // Alignment comes from the anchor's name: names containing "center" align center, names
        // containing "left" align left, and all others align right.
        string anchorName = tm.anchor.ToString().ToLower();
        if (anchorName.Contains( "center"))
        {
            tm.alignment = TextAlignment.Center;
        }
        else if (anchorName.Contains("left"))
        {
            tm.alignment = TextAlignment.Left;
        }
        else
        {
            tm.alignment = TextAlignment.Right;
        }

        tm.lineSpacing = .85f;
        tm.fontStyle = FontStyle.Normal;
        tm.text = otm.text;
        gameObject.AddComponent<TextWidthLimiter>().myWidth = width;
        UpdateColor();
        yield return new WaitForEndOfFrame();
    }

    void UpdateColor()
    {
        // A CustomColorIfForeign component takes precedence and first records the TextMesh's
        // current color. Without one, the tk2d color is copied only when the tk2d font name
        // contains "basic" or "sauceu".
        tk2dTextMesh tkm = GetComponent<tk2dTextMesh>();
        if (tkm)
        {
            TextMesh tm = gameObject.GetComponent<TextMesh>();
            CustomColorIfForeign customColor = gameObject.GetComponent<CustomColorIfForeign>();
            if (tm)
            {
                if (customColor != null)
                {
                    customColor.initialColor = tm.color;
                }
                
                tm.color = customColor != null?customColor.color 
                    : (!tkm.font.name.Contains( "basic") && !tkm.font.name.Contains("sauceu")? tm.color : tkm.color);
            }
        }
    }
}
