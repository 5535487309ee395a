/*
 * Decides at startup whether the device is online and routes to the matching login path. With no
 * connection it goes straight to the menu with a device login. Otherwise it pings a host and waits
 * up to five seconds. A reply counts as online, and a timeout counts as offline.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TCPingTester : MonoBehaviour
{
    private const string PING_ADDRESS = "facebook.com";
    private const float PING_DURATION = 5.0f;

    private Ping _ping;
    private float _pingStartTime;
    private bool _isInternetAvailable = false;
    private bool _pingDurationEnd = false;

    protected void Start()
    {
        bool isInternetConnect = TCHelper.IsInternetConnect ();

        // InternetIsNotAvailable disables this component, so Update never runs on this path.
        if(!isInternetConnect)
        {
            InternetIsNotAvailable();
            _pingDurationEnd = true;
            return;
        }

        _ping = new Ping(PING_ADDRESS);
        _pingStartTime = Time.time;
    }

    protected void Update()
    {
        // The verdict is reached on one frame and acted on the next. Each handler disables the
        // component, so it fires once.
        if (!_pingDurationEnd)
        {
            if (_ping.isDone)
            {
                _isInternetAvailable = true;
                _pingDurationEnd     = true;
            }
            else if (Time.time - _pingStartTime > PING_DURATION)
            {
                _pingDurationEnd = true;
            }
        }
        else
        {
            if (_isInternetAvailable)
            {
                InternetIsAvailable();
            }
            else
            {
                InternetIsNotAvailable();
            }
        }
    }

    private void InternetIsNotAvailable()
    {
		SceneManager.LoadScene ("TCMenu");
		GameSocialController.DeviceLoginServer();
		enabled = false;
    }

    private void InternetIsAvailable()
    {
        TCGame.GetInstance ().GetFBManager ().GetUserNamePassPingTest();
        enabled = false;
    }
}
