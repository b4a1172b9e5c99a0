/*
 * GetInstance creates one NotificationMgr on first call and returns it afterwards, and the private
 * constructor stops other code from creating more. Both flush methods have empty bodies.
 */
using UnityEngine;

public class NotificationMgr
{
    public const int NOTIF_MAX_DAY_NUM = 7;
    static NotificationMgr instance;
     
    NotificationMgr()
    {
    }

    public static NotificationMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new NotificationMgr();
        }
        return instance;
    }

    public void FlushPlanNotification()
    {
    }
       
    void flushPlanNotificationIos()
    {
    }

}
