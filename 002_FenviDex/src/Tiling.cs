using UnityEngine;

/// <summary>
/// Plays a sprite sheet on the renderer's main texture: the texture holds tile_x by tile_y frames,
/// read row by row from the top left, and the whole sheet plays once every cycle seconds, looping.
/// </summary>
public class Tiling : MonoBehaviour
{
    public int tile_x = 1;
    public int tile_y = 1;
    public float cycle = 1f;
    public bool random_start = false;
    public bool ignore_time_scale = false;

    Renderer myRender;
    float elapsed;
    int frame = -1;

    void Start()
    {
        myRender = GetComponent<Renderer>();
        if (random_start)
            elapsed = Random.Range(0f, cycle);
        Apply();
    }

    void Update()
    {
        elapsed += ignore_time_scale ? Time.unscaledDeltaTime : Time.deltaTime;
        Apply();
    }

    void Apply()
    {
        if (myRender == null || tile_x <= 0 || tile_y <= 0 || cycle <= 0f)
            return;
        int count = tile_x * tile_y;
        int now = (int)(elapsed % cycle / cycle * count) % count;
        if (now == frame)
            return;
        frame = now;
        Vector2 scale = new Vector2(1f / tile_x, 1f / tile_y);
        // UV v runs bottom to top, so the first row is the top one.
        Vector2 offset = new Vector2(frame % tile_x * scale.x, 1f - (frame / tile_x + 1) * scale.y);
        myRender.material.mainTextureScale = scale;
        myRender.material.mainTextureOffset = offset;
    }
}
