// Stand-in for the bullet-pattern plug-in (UbhMonoBehaviour, UbhShotCtrl, UbhNwayShot, UbhBullet,
// UbhObjectPool, UbhUtil): a shot spreads pooled bullets of its prefab over its ways and they fly straight
// on until they leave the play area, when they go back to the pool.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UbhMonoBehaviour : MonoBehaviour { }

public static class UbhUtil
{
    public static bool IsMobilePlatform() { return Application.isMobilePlatform; }
}

public class UbhShotCtrl : UbhMonoBehaviour
{
    public class ShotInfo
    {
        public UbhNwayShot m_shotObj;
        public float m_afterDelay;
    }

    /// <summary>Off: each StartShotRoutine fires the list once.</summary>
    public bool m_loop = true;
    public List<ShotInfo> m_shotList = new List<ShotInfo>();
    public bool shooting { get; private set; }

    public void StartShotRoutine()
    {
        StopAllCoroutines();
        shooting = true;
        StartCoroutine(ShotRoutine());
    }

    public void StopShotRoutine()
    {
        StopAllCoroutines();
        shooting = false;
    }

    void OnDisable() { shooting = false; }

    IEnumerator ShotRoutine()
    {
        do
        {
            foreach (ShotInfo t_info in m_shotList)
            {
                t_info.m_shotObj.Shot();
                yield return new WaitForSeconds(t_info.m_afterDelay);
            }
        } while (m_loop);
        shooting = false;
    }
}

public class UbhNwayShot : UbhMonoBehaviour
{
    const float SPEED = 20f;
    const float BETWEEN_ANGLE = 10f;

    public GameObject m_bulletPrefab;
    public int m_bulletNum = 5;
    public int m_wayNum = 5;
    public Vector3 bulletSize = Vector3.one;

    /// <summary>m_bulletNum bullets, spread over m_wayNum ways around straight up.</summary>
    internal void Shot()
    {
        for (int i = 0; i < m_bulletNum; i++)
        {
            double t_angle = (90f + (i % m_wayNum - (m_wayNum - 1) / 2f) * BETWEEN_ANGLE) * Math.PI / 180;
            UbhBullet t_bullet = UbhObjectPool.instance.GetBullet(m_bulletPrefab, transform.position);
            t_bullet.transform.localScale = bulletSize;
            t_bullet._velocity = new Vector3((float)Math.Cos(t_angle), (float)Math.Sin(t_angle), 0) * SPEED;
        }
    }
}

public class UbhBullet : UbhMonoBehaviour
{
    internal Vector3 _velocity;

    void Update()
    {
        transform.Translate(_velocity * Time.deltaTime);
        if (transform.position.magnitude > 50f) UbhObjectPool.instance.ReleaseBullet(this);
    }
}

public class UbhObjectPool : UbhMonoBehaviour
{
    public static UbhObjectPool instance;
    readonly Dictionary<GameObject, List<UbhBullet>> _pool = new Dictionary<GameObject, List<UbhBullet>>();

    void Awake() { instance = this; }

    /// <summary>A released bullet of the prefab is reused, else a new one is made.</summary>
    public UbhBullet GetBullet(GameObject prefab, Vector3 position)
    {
        List<UbhBullet> t_bullets;
        if (!_pool.TryGetValue(prefab, out t_bullets)) _pool[prefab] = t_bullets = new List<UbhBullet>();
        UbhBullet t_bullet = t_bullets.Find(b => b && !b.gameObject.activeSelf);
        if (t_bullet == null)
        {
            t_bullet = ((GameObject)Instantiate(prefab)).GetComponent<UbhBullet>();
            t_bullets.Add(t_bullet);
        }
        t_bullet.transform.position = position;
        t_bullet.gameObject.SetActive(true);
        return t_bullet;
    }

    public void ReleaseBullet(UbhBullet bullet) { bullet.gameObject.SetActive(false); }
}
