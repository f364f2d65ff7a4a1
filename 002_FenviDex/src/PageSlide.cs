/*
 * Plays a story sequence described by a StoryPoint_config entry: either a full-screen movie, after
 * which the page closes at once, or a run of image pairs that fade one into the next while a
 * description text scrolls upward. SetSlideInfo is the entry point and stores the slide id in
 * PlayerPrefs. For image slides, SpriteInit parses the image names and stay times and starts the
 * text scroll, and then SetNexPic drives a chain of coroutines. In that chain, StayTimeLogic waits
 * out a picture's stay time, HidePic fades the picture out, and HidePic then calls SetNexPic
 * again. Two image holders alternate, chosen by picture index modulo objImgNum. The page closes
 * once the pictures run out, the close delay has passed and the text has finished moving, or at
 * once when Skip is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using FastBuf;

public class PageSlide : PageTiny
{
    public enum SlideType
    {
        eImgSlide = 1,
        eMovieSlide = 2,
        eMax,
    }

    /// <summary>
    /// Holds the id of the last slide started, written by SetSlideInfo.
    /// </summary>
    public const string SLIDE_PREFS_KEY = "slideProgress";
    /// <summary>
    /// Extra scroll distance added to the text's preferred height.
    /// </summary>
    const float textMoveGap = 76.0f;
    const float closeTime = 1.0f;
    /// <summary>
    /// Number of image holders that alternate; pictures at even and odd indices use holder 0 and
    /// holder 1.
    /// </summary>
    const int objImgNum = 2;

    /// <summary>
    /// Set by the first enabled instance and cleared on destroy.
    /// </summary>
    public static PageSlide Obj = null;

    Text _textDesc;
    string [] _imgStr;
    string _descStr;
    float _textTime;
    Vector2 _descStartPos;
    /// <summary>
    /// Index into _imgStr of the picture currently showing; each SetNexPic call increments it.
    /// </summary>
    short _curPicIndex = 0;
    short _slideId = -1;
    float _hideTime = -1.0f;
    float _textSpeed = -1.0f;
    Button _btnSkip;
    bool _textMoveEnd = false;
    float _textMoveHeight = -1;

    List<RectTransform> _rtImgParentList = new List<RectTransform>();
    List<int> _imgIndexList = new List<int>();
    List<Image> _leftImgList = new List<Image>();
    List<Image> _rightImgList = new List<Image>();
    List<float> _stayTime = new List<float>();


    public void SetSlideInfo(short slideId)
    {
        _slideId = slideId;
        var slideConfig = ConfigMgr.getInstance().getByEntry<StoryPoint_config>(slideId);
        // An unknown id closes the page immediately.
        if (null == slideConfig)
        {
            PageMgr.RemoveTop(this);
            return;
        }

        PlayerPrefs.SetInt(SLIDE_PREFS_KEY, slideId);

        switch ((SlideType)slideConfig.ResType)
        {
            case SlideType.eImgSlide:
                SpriteInit(slideConfig);
                break;
            case SlideType.eMovieSlide:
                MovieInit(slideConfig.Av);
                PageMgr.RemoveTop(this);
                break;
        }
    }

    void MovieInit(string movieName)
    {
        if(null != movieName && !string.IsNullOrEmpty(movieName))
        {
            var path = ResUpdateTool.FullLocalPath("cg/" + movieName);
            Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);        
        }
    }

    void SpriteInit(StoryPoint_config config)
    {
        if(null != config)
        {
            _imgStr = null;
            _stayTime.Clear();

            // Stay times pair with picture indices, and the last picture needs none; for example,
            // BigBg "a|b|c" with ChangeTime "3|4" shows a for 3 s, fades it, shows b for 4 s,
            // fades it, then leaves c up until the page closes. float.Parse throws on non-numeric
            // text.
            _imgStr = config.BigBg.Split('|');
            string[] timeStr = config.ChangeTime.Split('|');
            foreach (string str in timeStr)
            {
                _stayTime.Add(float.Parse(str));
            }
            _hideTime = config.Dissolve;           
            _textSpeed = config.DescSpeed;
            _descStr = STR.Get(config.Desc);

            int curIndex = _curPicIndex % objImgNum;
            int nextIndex = (_curPicIndex + 1) % objImgNum;

            if (curIndex < _leftImgList.Count)
            {                
                ContainerSys.TexContainer.single.SetSprite(_imgStr[_curPicIndex], _leftImgList[curIndex]);
                // Each picture fills two images: the left one uses the name as given and the right
                // one uses the name plus "R".
                ContainerSys.TexContainer.single.SetSprite(_imgStr[_curPicIndex]+"R", _rightImgList[curIndex]);
                // The current holder takes the second recorded sibling slot and the other holder
                // takes the first.
                _rtImgParentList[curIndex].SetSiblingIndex(_imgIndexList[1]);
                _rtImgParentList[nextIndex].SetSiblingIndex(_imgIndexList[0]);
            }
        }
        RefText();
        SetNexPic();
    }

    void RefText()
    {
        _textDesc.text = _descStr;
        _textDesc.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _textDesc.preferredHeight);

        // The text moves up by its full height plus the gap.
        _textMoveHeight = _textDesc.preferredHeight + textMoveGap;

        // Starting from 0, with stay times 3 and 4 and dissolve 1, this gives (3+1)+(4+1)-1 = 8 s
        // of scrolling.
        foreach(var time in _stayTime)
        {
            _textTime += time + _hideTime;
        }
        _textTime -= _hideTime;
        _descStartPos = _textDesc.GetComponent<RectTransform>().anchoredPosition;
        StartCoroutine(MoveText());
    }



    /// <summary>
    /// Waits one frame, then accumulates unscaled delta time so that Time.timeScale does not affect
    /// the timing, and afterwards hands the same holder to HidePic.
    /// </summary>
    IEnumerator StayTimeLogic(float stayTime,int curFlg)
    {
        bool isEnd = false;
        float timeRate = 0;
        float totalTime = stayTime;

        yield return null;

        while (true)
        {
            float detel = Time.unscaledDeltaTime;

            timeRate = Mathf.Min(timeRate + detel, totalTime);

            if (timeRate == totalTime)
                isEnd = true;

            if (isEnd == true )
            {
                StartCoroutine(HidePic(_hideTime,curFlg));
                break;
            }

            yield return null;
        }

        yield return null;
    }

    IEnumerator HidePic(float hideTime,int curFlg)
    {
        bool isEnd = false;
        float rate = 0;
        float totalTime = hideTime;
        Color color = new Color(1,1,1,1);

        while (true)
        {
            float detel = Time.unscaledDeltaTime;

            rate = Mathf.Min(rate + detel, totalTime);

            // frate reaches 1 after 1/1.2 of hideTime and is eased with a sine curve, so with a 1
            // s dissolve the eased value peaks at about 0.83 s. The loop ends when alpha reaches 0
            // and then calls SetNexPic.
            float frate = Mathf.Min(1f, rate / totalTime * 1.2f);
            float rateDetial = Mathf.Sin(frate * Mathf.PI / 2);

            float alpha = System.Math.Max((1f - rateDetial),0f);
            if (alpha == 0)
                isEnd = true;

            color.a = alpha;
            _leftImgList[curFlg].color = color;
            _rightImgList[curFlg].color = color;

            if (isEnd == true)
            {
                SetNexPic();
                break;
            }

            yield return null;
        }

        yield return null;
    }


    /// <summary>
    /// SpriteInit has already loaded picture 0, so the first call preloads picture 1 into the other
    /// holder and times holder 0 with _stayTime[0]. The index is incremented on both paths, so by
    /// the time HidePic calls back it points at the picture now visible.
    /// </summary>
    void SetNexPic()
    {
        if(_curPicIndex+1 < _imgStr.Length)
        {
            int curFlg = _curPicIndex % objImgNum;
            int nextFlg = (_curPicIndex+ 1) % objImgNum;

            _rtImgParentList[curFlg].SetSiblingIndex(_imgIndexList[1]);
            _rtImgParentList[nextFlg].SetSiblingIndex(_imgIndexList[0]);

            // Restores full opacity, because this holder was faded to 0 two pictures earlier.
            _leftImgList[nextFlg].color = new Color(1, 1, 1, 1);
            _rightImgList[nextFlg].color = new Color(1, 1, 1, 1);

            string picPath = _imgStr[_curPicIndex + 1];
            ContainerSys.TexContainer.single.SetSprite(picPath, _leftImgList[nextFlg]);
            ContainerSys.TexContainer.single.SetSprite(picPath + "R", _rightImgList[nextFlg]);
            StartCoroutine(StayTimeLogic(_stayTime[_curPicIndex],curFlg));
        }
        else
        {
            StartCoroutine(WaitToClose(closeTime));
        }

        _curPicIndex ++;
    }


    IEnumerator WaitToClose(float waitTime)
    {
        float totalTime = waitTime;
        float timeRate = 0;

        yield return null;
        while(true)
        {
            float detel = Time.unscaledDeltaTime;

            timeRate = Mathf.Min(timeRate + detel, totalTime);
            // Both the close delay and the text scroll must be finished; while the text is still
            // moving, the loop keeps waiting.
            if(timeRate == totalTime && _textMoveEnd == true)
            {
                PageMgr.RemoveTop(this);
                break;
            }
            yield return null;
        }
        yield return null;
    }

    IEnumerator MoveText()
    {        
        float rate = 0;
        float textX = _descStartPos.x;
        float textY = _descStartPos.y;
        _textMoveEnd = false;


        yield return null;

        while (true)
        {
            float detel = Time.unscaledDeltaTime;

            rate = Mathf.Min(rate + detel, _textTime);
            if (rate == _textTime)
                _textMoveEnd = true;            

            // Uses the same easing as HidePic; with _textTime 8 the text reaches the top at about
            // 6.67 s, but _textMoveEnd is set only at 8 s.
            float frate = Mathf.Min(1f, rate / _textTime * 1.2f);
            float rateDetial = Mathf.Sin(frate * Mathf.PI / 2);

            Vector2 pos = new Vector2(textX, textY + rateDetial * _textMoveHeight);
            _textDesc.GetComponent<RectTransform>().anchoredPosition = pos;

            if (_textMoveEnd == true)
                break;

            yield return null;
        }
        yield return null;
    }


    protected override void Awake()
    {
        base.Awake();
        base.ShowConmonFrame(false);
        int curOrder = GetComponent<Canvas>().sortingOrder;
        _textDesc = transform.FindChild("Boder/Obj_TextMask/Text_Desc").GetComponent<Text>();

        // Looks up holders by name ("Obj_Img_1", "Obj_Img_2", and so on) and records their
        // original sibling indices, which SetNexPic and SpriteInit use to swap the holders' order.
        for (int i = 0; i < objImgNum; ++i)
        {            
            var imgObj = transform.FindChild("Boder/Obj_Img_" + (i + 1)).GetComponent<RectTransform>();
            var imgLeft = transform.FindChild("Boder/Obj_Img_" + (i + 1) + "/Img_Left_" + (i+1)).GetComponent<Image>();
            var imgRight = transform.FindChild("Boder/Obj_Img_" + (i + 1) + "/Img_Right_" + (i + 1)).GetComponent<Image>();
            if (null != imgLeft)
            {
                _leftImgList.Add(imgLeft);
                _rightImgList.Add(imgRight);
            }
            
            if (null != canvas)
            {
                _rtImgParentList.Add(imgObj);
                _imgIndexList.Add(imgObj.GetSiblingIndex());
            }
            curOrder++;
        }
        _btnSkip = transform.FindChild("Boder/Btn_Skip").GetComponent<Button>();
        // Skip closes the page at any point, whether the slide is showing images or text.
        _btnSkip.onClick.AddListener(() => { PageMgr.RemoveTop(this); });
    }

    protected override void Start()
    {
        base.Start();
    }

    void OnEnable()
    {
        if (null == Obj)
            Obj = this;
    }

    void OnDisable()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (null != Obj)
            Obj = null;
    }
}
