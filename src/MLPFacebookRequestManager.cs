using UnityEngine;

/// <summary>
/// The component on the MLPSocialManager's object that the Facebook network controller is given,
/// to run on the game's objects what the Facebook requests need.
/// </summary>
public class MLPFacebookRequestManager : MonoBehaviour
{
}
