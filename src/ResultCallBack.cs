using LitJson;

/// <summary>
/// Answer of a signed server call: data and true on code 200, else msg and false.
/// </summary>
public delegate void ResultCallBack(JsonData data, bool isSuccess);
