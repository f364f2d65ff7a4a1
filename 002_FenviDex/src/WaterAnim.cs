/*
 * Animates a water material frame by frame, cycling its color texture and its normal map on
 * separate fixed intervals while the renderer is visible. Awake disables the component and the
 * visibility callbacks switch it on and off, so Start and Update first run once it becomes
 * visible.
 */
using UnityEngine;

public class WaterAnim : MonoBehaviour
{
   public Texture[] texCols;
   public Texture[] texNors;
   
   private int idxTex = 0;
   private int idxTexEx = 0;

   private float timeToStart = 0;
   private float timeToStartEx = 0;

   public float time_gap = 0.05f;
   public float time_gap_ex = 0.04f;

   void Awake()
   {
        this.enabled = false;
	}

    void OnBecameInvisible()
    {
        this.enabled = false;
    }
    void OnBecameVisible()
    {
        this.enabled = true;

        // Without this reset the timers would lag behind, and the texture would advance every
        // frame until they caught up.
        timeToStart = Time.timeSinceLevelLoad;
        timeToStartEx = Time.timeSinceLevelLoad;
    }

	void Start () 
    {
        // Both arrays need the same non-zero length, because Update indexes them with separate
        // wrapping counters.
        if (texCols.Length != texNors.Length || texCols.Length == 0)
        {
            GameDebug.LogError("Different number of Color & Normal texture");
            GameObject.Destroy(this.gameObject);
            return;
        }

        timeToStart = Time.timeSinceLevelLoad;
        timeToStartEx = timeToStart;
        Vector2 scale = transform.localScale;
        // Tiling follows the object's x and y scale: 0.18 per unit for color and 0.35 per unit for
        // the normal map.
        this.GetComponent<Renderer>().material.SetTextureScale("_MainTex",0.18f*scale);
        this.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", 0.35f * scale);
	}

    void Update()
    {
        // Advances at most one frame per Update, so a frame longer than time_gap leaves the
        // schedule behind until later frames catch up.
        if (timeToStart <= Time.timeSinceLevelLoad)
        {
            idxTex++;
            timeToStart += time_gap;

            if (idxTex > texCols.Length - 1)
            {
                idxTex = 0;
            }
            this.GetComponent<Renderer>().material.SetTexture("_MainTex", texCols[idxTex]);
        }

        if (timeToStartEx <= Time.timeSinceLevelLoad)
        {
            idxTexEx++;
            timeToStartEx += time_gap_ex;

            if (idxTexEx > texNors.Length - 1)
            {
                idxTexEx = 0;
            }
            this.GetComponent<Renderer>().material.SetTexture("_BumpMap", texNors[idxTexEx]);
        }
    }
	
}
