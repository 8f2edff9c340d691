/// <summary>
/// Parental control popup that runs base enable logic and then Init.
/// </summary>
public class MLPUIParentalControl : MLPUIManager {
    protected override void OnEnable() {
        base.OnEnable();
        this.Init();
    }
}
