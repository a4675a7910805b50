/// <summary>
/// The typeInt UI_ParentCentre_Verification.Show takes: 1 parent centre, 3 unlock to play on.
/// </summary>
public enum VoiceVerificationTarget
{
    NONE = 1,
    DEVICE = 3
}
