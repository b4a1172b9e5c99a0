/*
 * Implements a weapon with two guns fired one after the other, each paired with an animator.
 * Activation sets the bullet size from the selected weapon's strength level and restarts the
 * firing loop. Deactivation stops the loop.
 */
using System.Collections;
using UnityEngine;

public class WuQi001 : WuQi
{
    public Animator animatorLeft;
    public Animator animatorRight;

    public UbhShotCtrl shotCtrl01;
    public UbhShotCtrl shotCtrl02;

    private string NAME_ANIMATOR_ACTIVE = "m_created";

    void OnEnable()
    {
        
    }

    public override void WuQiActive(bool p_active)
    {
        // Strength level picks the bullet size: 32+ gives 1.0, 24+ gives 0.9, 16+ gives 0.8, 8+
        // gives 0.6 and lower gives 0.4. For example, level 20 gives 0.8. Only the first shot of
        // each controller is resized.
        int _lv = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
        float _size = 1f;
        if (_lv >= 32)
        {
            _size = 1.0f;
        }
        else if (_lv >= 24)
        {
            _size = 0.9f;
        }
        else if (_lv >= 16)
        {
            _size = 0.8f;
        }
        else if (_lv >= 8)
        {
            _size = 0.6f;
        }
        else
        {
            _size = 0.4f;
        }

        shotCtrl01.m_shotList[0].m_shotObj.bulletSize = new Vector3(_size, _size, _size);
        shotCtrl02.m_shotList[0].m_shotObj.bulletSize = new Vector3(_size, _size, _size);
        
        activeState = p_active;
        
        if(p_active)
        {
            // Any earlier loop is stopped first, so repeated activation never runs two firing
            // loops at once.
            StopAllCoroutines();
            StartCoroutine(UpdateAI());   
        }
        else
        {
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// One cycle lasts 6.04 s: the left gun fires, and 3 s later the right gun fires. The m_created
    /// flag is cleared just before each shot and set again 1.5 s after it.
    /// </summary>
    IEnumerator UpdateAI()
    {
        while (activeState)
        {
            animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, false);
            yield return new WaitForSeconds(0.02f);
            shotCtrl01.StartShotRoutine();
            yield return new WaitForSeconds(1.5f);
            animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, true);
            yield return new WaitForSeconds(1.5f);

            animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, false);
            yield return new WaitForSeconds(0.02f);
            shotCtrl02.StartShotRoutine();

            yield return new WaitForSeconds(1.5f);
            animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, true);
            yield return new WaitForSeconds(1.5f);
        }
    }
}
