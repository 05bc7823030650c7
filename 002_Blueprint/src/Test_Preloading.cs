/*
 * Loads the scene named in FunctionManager._nextScene asynchronously and animates a percentage
 * label and a bar that trail the real load progress. Update turns async.progress into a whole
 * percent and moves the shown value toward it at _loadSpeed per second, never past it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Test_Preloading : MonoBehaviour
{
    private AsyncOperation async = null;

    private int _progress; //异步加载是实际进度，取值0-100，需要转化
    private float _currentPro; //在目标进度条上显示的进度
    private float _loadSpeed; //Demo设置的变量，可不设置指定显示加载进度
    private Dictionary<string, GameObject> _objDic = new Dictionary<string, GameObject>();
    // Use this for initialization
    void Start()
    {

        _objDic.Add("Image", GameObject.Find("Image_Percent"));
        _objDic.Add("Text", GameObject.Find("Text_Percent"));
        _loadSpeed = 150; //设定Demo的显示加载进度速度，增大或减小数值可以看到加载速度变化
        _currentPro = 0; //让加载进度条从一开始

        StartCoroutine(loadScene(FunctionManager._nextScene));
    }

    // Update is called once per frame
    void Update()
    {
        if (async != null)
        {
            _progress = (int)(async.progress * 100);
            // With _loadSpeed 150 the shown value climbs 2.5 per frame at 60 fps, and it is
            // clamped to the real percent when it overshoots.
            if (_currentPro < _progress) //如果值小于目标值，则不断增加
            {
                _currentPro += Time.deltaTime * _loadSpeed;
                if (_currentPro > _progress) //简单的属性设置，判断进度条实际显示进度是否大于实际异步加载进度，找出延迟的原理
                {
                    _currentPro = _progress;
                }
            }

            //下面的显示变化根据不同的显示方式都不一样，可以说是千变万化，
            //因此使用到的图片需要将图片设置为sliced，并且border信息为True
            //单个图片边角不变形，整个图片变形设置
            //这是我的一种实现方式
            _objDic["Text"].GetComponent<Text>().text = ((int)_currentPro).ToString() + "%"; //因为通过增加速度方式没法取到整数，会有少数延后几率，所以需要这个判断
            _objDic["Image"].GetComponent<RectTransform>().sizeDelta = new Vector2(776 * (_currentPro / 100), _objDic["Image"].GetComponent<RectTransform>().sizeDelta.y);

            // The bar is 776 units wide at 100%. Setting its centre to -432 plus half its width
            // keeps the left edge at -432 if the pivot is centred; for example, 50% gives width
            // 388 and x -238.
            _objDic["Image"].GetComponent<RectTransform>().anchoredPosition = new Vector2(-432 + 776 * (_currentPro / 100) / 2, _objDic["Image"].GetComponent<RectTransform>().anchoredPosition.y); //设置为一边增加动画

            //在运行中可以拉动Hierarchy面板上的Canvas组件选中输出看看实际进度与Demo设置的进度关系
            Debug.Log(_progress + "----" + _currentPro);
        }
    }

    IEnumerator loadScene(string str)
    {
        async = SceneManager.LoadSceneAsync(str); //还可以使用不同的异步，有多个方法，实现
        yield return async;
    }

    //这个是常用的直接加载场景的方法
    public void LoadSceneByName(string str)
    {
        // Loads synchronously, unlike loadScene.
        SceneManager.LoadScene(str); //active默认为true，为了特效可以考虑设置为false，比如隔个2-3秒进入下一个场景
    }
}
