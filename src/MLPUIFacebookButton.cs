/*
 * Shows a Facebook button whose sprite and pending-request badge follow the social manager's
 * Facebook login state and request count. OnEnable subscribes to the manager's retrieved and
 * accepted events and then calls Init, which reads the current Facebook request list into
 * requestCount. Each event handler refreshes requestCount and then calls InitHUD. InitHUD picks
 * the sprite by login state and lets ShowRequestCounter show the badge only when logged in.
 * OnDisable removes both handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MLPUIFacebookButton : MonoBehaviour
{
    public Image ButtonImage;
    public RectTransform RequestCounter;
    public Text CounterText;

    public Sprite DefaultSprite;
    public Sprite LoggedInSprite;

    /// <summary>
    /// Cached number of Facebook requests, 0 when the manager hands back null; ShowRequestCounter
    /// reads it for the badge.
    /// </summary>
    protected int requestCount;

    public void Init()
    {
        List<MLPSocialRequest> requests = Singleton<MLPSocialManager>.Instance.GetRequests(MLPSocialNetwork.Facebook);
        requestCount = requests != null ? requests.Count : 0;

        InitHUD();
    }

    private void OnEnable()
    {
        MLPSocialManager.OnRequestsRetrieved += HandleOnRequestsRetrieved;
        MLPSocialManager.OnRequestsAccepted += HandleOnRequestsAccepted;

        Init();
    }

    private void OnDisable()
    {
        MLPSocialManager.OnRequestsRetrieved -= HandleOnRequestsRetrieved;
        MLPSocialManager.OnRequestsAccepted -= HandleOnRequestsAccepted;
    }

    protected void InitHUD()
    {
        if (ButtonImage != null)
        {
            bool isLoggedIn = Singleton<MLPSocialManager>.Instance.IsLoggedIn(MLPSocialNetwork.Facebook);
            if (isLoggedIn)
            {
                ButtonImage.overrideSprite = LoggedInSprite;
                ShowRequestCounter(true);
            }
            else
            {
                ButtonImage.overrideSprite = DefaultSprite;
                ShowRequestCounter(false);
            }
        }
    }

    protected void ShowRequestCounter(bool show)
    {
        if (RequestCounter != null)
        {
            // The badge needs all three conditions; for example, logged in with 0 requests forces
            // show to false and hides the badge.
            if (show && CounterText != null && requestCount > 0)
            {
                CounterText.text = requestCount.ToString();
            }
            else
            {
                show = false;
            }

            RequestCounter.gameObject.SetActive(show);
        }
    }

    protected void HandleOnRequestsRetrieved(MLPSocialNetwork network, List<MLPSocialRequest> requests)
    {
        // The count comes straight from the list passed with the event; the network argument is
        // not checked.
        requestCount = requests != null ? requests.Count : 0;

        InitHUD();
    }

    protected void HandleOnRequestsAccepted(MLPSocialNetwork network, List<MLPSocialRequest> requests)
    {
        // The accepted list passed in is not used; the count is read again from the manager's
        // Facebook request list.
        List<MLPSocialRequest> requestsToHandle = Singleton<MLPSocialManager>.Instance.GetRequests(MLPSocialNetwork.Facebook);
        requestCount = requestsToHandle != null ? requestsToHandle.Count : 0;

        InitHUD();
    }
}
