// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dClippedSprite, tk2dAnimatedSprite) and
// their sprite collection. No art: a sprite keeps the name, colour and scale it was given.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] string _spriteName = "";
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;
    [SerializeField] tk2dSpriteCollectionData collection;

    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    /// <summary>The sprite collection (an empty one).</summary>
    public tk2dSpriteCollectionData Collection
    {
        get { if (collection == null) collection = new tk2dSpriteCollectionData(); return collection; }
        set { collection = value; }
    }

    /// <summary>Shows the named sprite (there is no art, so any name is kept).</summary>
    public bool SetSprite(string spriteName)
    {
        _spriteName = spriteName;
        return true;
    }

    public tk2dSpriteDefinition GetCurrentSpriteDef() { return new tk2dSpriteDefinition { name = _spriteName }; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    [SerializeField] Vector2 _clipBottomLeft = new Vector2(0, 0);
    [SerializeField] Vector2 _clipTopRight = new Vector2(1, 1);

    /// <summary>Top right corner of the shown part, as 0..1 of the sprite.</summary>
    public Vector2 clipTopRight { get { return _clipTopRight; } set { _clipTopRight = value; } }

    public Rect ClipRect
    {
        get { return new Rect(_clipBottomLeft.x, _clipBottomLeft.y, _clipTopRight.x - _clipBottomLeft.x, _clipTopRight.y - _clipBottomLeft.y); }
        set
        {
            _clipBottomLeft = new Vector2(value.x, value.y);
            _clipTopRight = new Vector2(value.x + value.width, value.y + value.height);
        }
    }
}

/// <summary>A sprite that plays frames of a clip; with no art its clip has no frames.</summary>
public class tk2dAnimatedSprite : tk2dSprite
{
    [SerializeField] tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();

    public tk2dSpriteAnimationClip CurrentClip { get { return clip; } }
    public void SetFrame(int currFrame) { }
}

public class tk2dSpriteDefinition
{
    public string name;
}

/// <summary>With no art the collection holds no sprites: no name has an id.</summary>
public class tk2dSpriteCollectionData : Object
{
    public int GetSpriteIdByName(string name) { return -1; }
}

public static class tk2dSystem
{
    /// <summary>The asset platform in use ("1x", "2x"...); none is set up here.</summary>
    public static string CurrentPlatform = "";
}
