/*
 * Implements a weapon that alternates two shot controllers. The strength level of the selected
 * weapon sets the interval between shots, and WuQiActive restarts or stops the firing loop.
 */
using System.Collections;
using UnityEngine;

public class WuQi002 : WuQi
{
    public UbhShotCtrl shotCtrl01;
    public UbhShotCtrl shotCtrl02;

    private float _shotSpeed = 0.2f;

    void OnEnable()
    {

    }

    public override void WuQiActive(bool p_active)
    {
        // Higher strength gives a shorter interval: 32+ gives 0.2 s, 24+ gives 0.3 s, 16+ gives
        // 0.4 s, 8+ gives 0.6 s and lower gives 0.8 s.
        int _lv = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
        if (_lv >= 32)
        {
            _shotSpeed = 0.2f;
        }
        else if (_lv >= 24)
        {
            _shotSpeed = 0.3f;
        }
        else if (_lv >= 16)
        {
            _shotSpeed = 0.4f;
        }
        else if (_lv >= 8)
        {
            _shotSpeed = 0.6f;
        }
        else
        {
            _shotSpeed = 0.8f;
        }

        activeState = p_active;
        
        if(p_active)
        {
            StopAllCoroutines();
            StartCoroutine(UpdateAI());   
        }
        else
        {
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// The two controllers fire half an interval apart. At 0.6 s, each fires every 0.6 s and the
    /// two are 0.3 s apart.
    /// </summary>
    IEnumerator UpdateAI()
    {
        while (activeState)
        {
            shotCtrl01.StartShotRoutine();
            yield return new WaitForSeconds(_shotSpeed/2f);
            shotCtrl02.StartShotRoutine();
            yield return new WaitForSeconds(_shotSpeed/2f);
        }
    }
}
