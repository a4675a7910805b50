using System;

/// <summary>
/// Model ids for each dragon slot, plus a skin id.
/// </summary>
[Serializable]
public class DragonCloth  {
	//头部模型ID
	public int head;
	//衣服模型ID
	public int body;
	//脚部模型ID
	public int foot;
	//皮肤ID
	public int skin;

}
