using System;

/// <summary>
/// The server's clock in UTC: set from server replies, and carried forward by frame time in between.
/// </summary>
public class ServerTimeHolder : zfMonoBehaviourSingleton<ServerTimeHolder>
{
    private DateTime time = DateTime.UtcNow;

    public DateTime Time
    {
        get { return time; }
        set { time = value; }
    }

    private void Update()
    {
        time = time.AddSeconds(UnityEngine.Time.deltaTime);
    }
}
