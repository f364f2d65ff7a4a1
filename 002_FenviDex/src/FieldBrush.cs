using UnityEngine;

/// <summary>
/// Draws a brush outline and two thinner height guides as line renderers; a flat circle of radius
/// size for most modes, or a sloped rectangle in Rectangle mode.
/// </summary>
public class FieldBrush : MonoBehaviour {
    public enum BrushTexture : int {
        TypeA,
        TypeB,
        TypeC
    };
    public enum BrushMode : int {
        Bumpy,
        Flatten,
        Rectangle,
        Texture
    };
    /// <summary>
    /// In Rectangle mode, the height of the edge at z = +size; elsewhere it only scales the bump of
    /// the height guides.
    /// </summary>
    public float height;
    /// <summary>
    /// In Rectangle mode, the height of the edge at z = -size.
    /// </summary>
    public float height_ex;
    public BrushMode mode;
    /// <summary>
    /// Circle radius, or the rectangle's half-extent along z.
    /// </summary>
    public float size = 1f;
    /// <summary>
    /// Half-extent of the rectangle along x.
    /// </summary>
    public float size_ex = 1f;
    public int rotY;
    public BrushTexture tex;
    private LineRenderer line;
    private LineRenderer lineHH;
    private LineRenderer lineHV;

    public void RefreshHeight() {
        if(_check_alive_line()) {
            // The rectangle outline uses height and height_ex, so it is redrawn with the guides;
            // the circle outline is flat and stays as it is.
            if(FieldBrush.BrushMode.Rectangle == this.mode) {
                this._refresh_line();
            }
            this._refresh_height();
        }
    }
    public void RefreshLine() {
        if(_check_alive_line()) {
            this._refresh_line();
        }
    }
    public void RefreshSize() {
        if(_check_alive_line()) {
            this._refresh_line();
            this._refresh_height();
        }
    }
    /// <summary>
    /// Geometry is not redrawn here, so the shapes keep their previous mode until a Refresh call.
    /// </summary>
    public void SetMode(BrushMode modeTo) {
        this.mode = modeTo;
        if(this.lineHH) {
            // The height guides are shown only in Bumpy mode.
            lineHH.gameObject.SetActive(FieldBrush.BrushMode.Bumpy == this.mode);
        }
        if(this.lineHV) {
            lineHV.gameObject.SetActive(FieldBrush.BrushMode.Bumpy == this.mode);
        }
    }
    /// <summary>
    /// Builds the renderers on first use and draws them once, returning false so the calling
    /// Refresh method skips a second redraw.
    /// </summary>
    private bool _check_alive_line() {
        if(null != this.line) {
            return true;
        }
        Material mtl = new Material(Shader.Find("Field/SimpleColoring"));
        this.line = this.gameObject.GetComponent<LineRenderer>();
        if(null == this.line) {
            this.line = this.gameObject.AddComponent<LineRenderer>();
        }
        this.line.useWorldSpace = false;
        this.line.SetWidth(0.05f, 0.05f);
        this.line.GetComponent<Renderer>().sharedMaterial = mtl;

        // Child objects hold the guides because each object can carry only one LineRenderer.
        GameObject obj = new GameObject("HeightHor");
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        this.lineHH = obj.GetComponent<LineRenderer>();
        if(null == this.lineHH) {
            this.lineHH = obj.AddComponent<LineRenderer>();
        }
        this.lineHH.useWorldSpace = false;
        this.lineHH.SetWidth(0.025f, 0.025f);
        this.lineHH.GetComponent<Renderer>().sharedMaterial = mtl;

        obj = new GameObject("HeightVer");
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        this.lineHV = obj.GetComponent<LineRenderer>();
        if(null == this.lineHV) {
            this.lineHV = obj.AddComponent<LineRenderer>();
        }
        this.lineHV.useWorldSpace = false;
        this.lineHV.SetWidth(0.025f, 0.025f);
        this.lineHV.GetComponent<Renderer>().sharedMaterial = mtl;


        this._refresh_line();
        this._refresh_height();
        // Returning false means "just created", not a failure.
        return false;
    }
    private void _refresh_height() {
        if((null == this.lineHH) || (null == this.lineHV)) {
            return;
        }
        if(FieldBrush.BrushMode.Rectangle == this.mode) {
            // Rectangle guides: lineHH runs down the slope along z, and lineHV crosses along x at
            // mid height. For height 2, height_ex 0, size 1 and size_ex 3, lineHH goes from
            // (0,2,1) to (0,0,-1) and lineHV from (-3,1,0) to (3,1,0).
            this.lineHH.SetVertexCount(2);
            this.lineHV.SetVertexCount(2);
            this.lineHH.SetPosition(0, new Vector3(0f, this.height, this.size));
            this.lineHH.SetPosition(1, new Vector3(0f, this.height_ex, -this.size));
            float y = (this.height + this.height_ex) * 0.5f;
            this.lineHV.SetPosition(0, new Vector3(-this.size_ex, y, 0f));
            this.lineHV.SetPosition(1, new Vector3( this.size_ex, y, 0f));
        }
        else {
            // Half arcs over 0 to PI in 32 steps, with the vertical part scaled by height*0.1. For
            // height 10 and size 2, ratio is 1, and at i = 16 (PI/2) lineHH is at (0,2,0).
            int segmentCount = 32;
            float maxRadian = Mathf.PI/ (float)segmentCount;
            this.lineHH.SetVertexCount(segmentCount + 1);
            this.lineHV.SetVertexCount(segmentCount + 1);
            float ratio = this.height * 0.1f;
            for(int i = 0; i<segmentCount; i++) {
                float r = maxRadian * i;
                this.lineHH.SetPosition(i, new Vector3(Mathf.Cos(r), Mathf.Sin(r) * ratio, 0f) * this.size);
                this.lineHV.SetPosition(i, new Vector3(0f, Mathf.Sin(r) * ratio, Mathf.Cos(r)) * this.size);
            }
            // The last vertex is set directly at angle PI, where cos is -1 and sin is 0, giving
            // the arc's far end.
            lineHH.SetPosition(segmentCount, Vector3.left * this.size);
            lineHV.SetPosition(segmentCount, Vector3.back * this.size);
        }
    }
    private void _refresh_line() {
        if(FieldBrush.BrushMode.Rectangle == this.mode) {
            // Five points, with the last one repeating the first so the rectangle closes.
            this.line.SetVertexCount(5);
            this.line.SetPosition(0, new Vector3( this.size_ex, this.height, this.size));
            this.line.SetPosition(1, new Vector3( this.size_ex, this.height_ex, -this.size));
            this.line.SetPosition(2, new Vector3(-this.size_ex, this.height_ex, -this.size));
            this.line.SetPosition(3, new Vector3(-this.size_ex, this.height, this.size));
            this.line.SetPosition(4, new Vector3( this.size_ex, this.height, this.size));
        }
        else {
            int segmentCount = 64;
            float maxRadian = (Mathf.PI*2f) / (float)segmentCount;
            this.line.SetVertexCount(segmentCount + 1);
            for(int i = 0; i < segmentCount; i++) {
                float r = maxRadian * i;
                this.line.SetPosition(i, new Vector3(Mathf.Cos(r), 0f, Mathf.Sin(r)) * this.size);
            }
            // The final vertex repeats the angle-0 point to close the circle.
            line.SetPosition(segmentCount, Vector3.right * this.size);
        }
        // After each outline redraw, a FieldGrid on the parent, if present, gets this brush
        // through ShowValidePoint.
        FieldGrid grid = this.transform.parent.GetComponent<FieldGrid>();
        if(null == grid) {
            return;
        }
        grid.ShowValidePoint(this);
    }
}
