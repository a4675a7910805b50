/// <summary>
/// sz_user_setting.use_interval, stored 1-based by the rest settings.
/// </summary>
public enum IntervalType
{
    FIFTEEN = 1,
    THIRTY = 2,
    ONEHOUR = 3
}
