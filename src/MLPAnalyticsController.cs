using UnityEngine;

public abstract class MLPAnalyticsController
{
    public MLPAnalyticsControllerType Type;
    public bool IsEnabled;

    #region ABSTRACT
    protected abstract void LoadData();
    public abstract void LoadRemoteData(SimpleJSON.JSONNode jsonData);
    public abstract void TrackInstall();
    public abstract void TrackEvent(string eventName, params string[] eventParameters);
    public abstract void TrackEvent(string eventName, float eventValue, params string[] eventParameters);
    #endregion

    #region Init
    protected MLPAnalyticsController() { }

    public virtual void Init()
    {
        LoadData();
    }
    #endregion

    #region Unity methods
    protected virtual void Awake()
    {
    }

    protected virtual void OnDestroy()
    {

    }

    #endregion

    #region Protected Methods
    protected string GetUserAge()
    {
        return Singleton<MLPAgeGateManager>.Instance.GetAge().ToString();
    }
    #endregion
}
