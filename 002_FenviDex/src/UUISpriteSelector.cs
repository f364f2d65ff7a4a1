/*
 * Switches the Image's sprite by index into sprites or by sprite name, and when setNativeSize is
 * on, resizes the Image to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 根据index选择Image显示的sprite
/// </summary>
[RequireComponent(typeof(Image))]
[AddComponentMenu("UI/Extands/UUISpriteSelector")]
[ExecuteInEditMode]
public class UUISpriteSelector : MonoBehaviour {
    public Sprite[] sprites;
    public int index;
    public bool setNativeSize;
    private int lastIndex = -1;

	void Start () {
	}
	
	void Update () {
	}

    public void SetIndex(int index)
    {
        this.index = index;
        lastIndex = index;
        // Out-of-range indices are still stored but leave the sprite unchanged; with three
        // sprites, an index of 3 or -1 changes nothing else.
        if (index < 0 || index >= sprites.Length)
        {
            return;
        }

        Image img = GetComponent<Image>();
        img.sprite = sprites[index];
        if (setNativeSize)
        {
            img.SetNativeSize();
        }
    }

    public void SetSpriteName(string name)
    {
        // The first sprite with that name wins, and no match changes nothing.
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i] != null && sprites[i].name == name)
            {
                SetIndex(i);
                break;
            }
        }
    }
}
