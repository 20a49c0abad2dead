// Stand-in for 2D Toolkit's sprites and text meshes: they keep what they are given; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);

    public string spriteName { get; private set; }

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dClippedSprite : tk2dSprite
{
    public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";

    /// <summary>Builds the mesh of the text in 2D Toolkit; here there is no mesh to build.</summary>
    public void Commit()
    {
    }
}
