/*
 * Editor tool for recording a level's hint path. While it runs, each SetOneOpoint call stores a
 * position keyed by elapsed time, Save writes that map to a hint file named after the typed level,
 * and Hint plays that level's hint through MyGameManager. The level number typed in the input
 * field drives every action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Util;
using BayatGames.SaveGamePro;
using DG.Tweening;

public class LevelEditer : MonoBehaviour
{
    //保存按钮
    public Button save;

    //提示按钮
    public Button hint;

    //关卡输入框
    public InputField input;

    //提示数据
    Dictionary<float, Vector2> hintData;

    //已读取提示数据
    Dictionary<float, Vector2> loadHintData;

    //提示总计时 
    float timeSpend;

    //提示图片
    public Image imgHint;

    //手指
    public Finger fingerHint;

    void Awake()
    {
        // Awake runs before any Start, so the level parsed here is already in currLevel when
        // MainGame.Start loads it in editor mode; int.Parse throws on non-numeric text.
        if (input.text.Length < 1)
        {
            Debug.Log("请输入关卡！");
            return;
        }
        Singleton<MyGameInfo>.Instance.currLevel = int.Parse(input.text);
    }

    void Start()
    {
        //初始化提示数据
        hintData = new Dictionary<float, Vector2>();
        timeSpend = 0;

        //绑定保存按钮事件
        save.onClick.AddListener(Save);

        //绑定提示按钮事件
        hint.onClick.AddListener(Hint);

        //禁用提示图片
        imgHint.gameObject.SetActive(false);
    } 

    //记录提示节点位置
    public void SetOneOpoint(Transform transform)
    {
        //添加一个
        hintData.Add(timeSpend, transform.position);
    }


    void Update()
    {
        // Time.deltaTime stops while Time.timeScale is 0, so recorded times skip pauses just as
        // the tween playback in MyGameManager does. Two points stored in the same frame share one
        // key, and Dictionary.Add throws on the second.
        timeSpend += Time.deltaTime; 
    }

    //点击保存
    public void Save()
    {
        if (input.text.Length < 1)
        {
            Debug.Log("请输入关卡！");
            return;
        }
        // The identifier is built from the typed text, so typing 7 saves under hint7.txt.
        Debug.Log("hint" + input.text + ".txt");

        //保存提示数据
        SaveGame.Save<Dictionary<float, Vector2>>("hint" + input.text + ".txt", hintData);
        // Reads the saved file again for the typed level, so that Hint previews it.
        Singleton<MyGameInfo>.Instance.currLevel = int.Parse(input.text);
        MainGame.m_this.LoadFile();
    }

    //点击提示
    public void Hint()
    {
        if (input.text.Length < 1)
        {
            Debug.Log("请输入关卡！");
            return;
        }

        //激活提示图片
        imgHint.gameObject.SetActive(true);

        // The hint plays for the level typed in the field.
        Singleton<MyGameInfo>.Instance.currLevel = int.Parse(input.text);
        MyGameManager.Instance.Hint();
    }


    

  
    //玩家输入后，生成DOtween 。 按顺序一步步去点击坐标
    void SetSequence(Sequence s)
    {
        float progress = 0;
        float targetA = 1;
        foreach (float item in loadHintData.Keys)
        {
            s.Append(DOTween.To(() => progress, x => progress = x, targetA, item)
                .OnComplete(() =>
                {
                    ShowHint(loadHintData[item]);
                }));
            targetA++;
        }

    }

    //坐标显示手指
    void ShowHint(Vector2 pos)
    {
        fingerHint.transform.position = pos+new Vector2(0.2f,0.2f);
        fingerHint.gameObject.SetActive(true);
        Time.timeScale = 0;
    }
}
