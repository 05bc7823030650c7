/*
 * Starts or stops the attached particle system with a given size, rate and gravity, then makes
 * those properties follow named variables every frame. StartParticle must run first, because it
 * fetches the ParticleSystem component that Update uses.
 */
using System.Collections.Generic;
using UnityEngine;
public class ParticleControl : MonoBehaviour {

    /// <summary>
    /// 是否发射
    /// </summary>
    bool _isEmit = false;

    /// <summary>
    /// 与参数关联
    /// </summary>
    Dictionary<string, string> dicRelatedVars = new Dictionary<string, string>();

    private ParticleSystem _particleSystem = new ParticleSystem();

    void Start()
    {
    }

    public void StartParticle(bool tmpIsEmit,float tmpStartSize,float tmpRate,float tmpGravityMultiplier,Dictionary<string,string> tmpDic)
    {
        _isEmit = tmpIsEmit;
        _particleSystem = GetComponent<ParticleSystem>();
        if(tmpIsEmit)
        {
            //开启  
            _particleSystem.Play();
            var main = _particleSystem.main;
            main.startSize = tmpStartSize;
            var emission = _particleSystem.emission;
            emission.rateOverTime = tmpRate;
            main.gravityModifier = tmpGravityMultiplier;
            dicRelatedVars = new Dictionary<string, string>();
            // The caller's dictionary is kept by reference. Its keys are 'StartSize',
            // 'GravityMultiplier' or 'Rate' and its values are variable names; any other key is
            // ignored.
            dicRelatedVars = tmpDic;
        }
        else
        {
            //结束
            _particleSystem.Stop();
        }
    }

    /// <summary>
    /// 根据关联参数更新粒子属性
    /// </summary>
    void Update()
    {
        // Stopping only clears the flag, so the mapping stays but is no longer applied. While
        // emitting, linked values override the start values from the next frame on.
        if (_isEmit)
        {
            foreach (var item in dicRelatedVars)
            {
                if(item.Key == "StartSize")
                {
                    var main = _particleSystem.main;
                    main.startSize = (float)VariableManager.GetValue(item.Value);
                }
                else if(item.Key == "GravityMultiplier")
                {
                    var main = _particleSystem.main;
                    main.gravityModifier = (float)VariableManager.GetValue(item.Value);
                }
                else if(item.Key == "Rate")
                {
                    var emission = _particleSystem.emission;
                    emission.rateOverTime = (float)VariableManager.GetValue(item.Value);
                }
            }
        }
    }
}
