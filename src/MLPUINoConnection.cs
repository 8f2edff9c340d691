/// <summary>
/// Popup with no behaviour of its own beyond base enabling, then Init.
/// </summary>
public class MLPUINoConnection : MLPUIManager {
    // METHODS
    protected override void OnEnable() {
        base.OnEnable();
        this.Init();
    }
}
