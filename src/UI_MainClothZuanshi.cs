/*
 * Shows the user's diamond count from DataUserProps and keeps a local copy of it.
 * ChangeZuanShiNumber spends diamonds only when enough are held, and writes the decrease back to
 * the props. ChangeNumber updates only the local count and the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MainClothZuanShi : MonoBehaviour
{

    public Text zuanshiNumberText;
    private int zuanshiNumber = 100;
    private SzUserProps szUserProps ;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        // If the user has no diamond record, the count shows as zero.
        szUserProps = DataUserProps.GetUserItemByprops_id((int)PropsType.DIAMOND,DataUserInfo.GetUserId());
        if (szUserProps == null)
        {
            zuanshiNumber = 0;
        }
        else
        {
            zuanshiNumber = szUserProps.Num;
        }

        zuanshiNumberText.text = zuanshiNumber.ToString();

    }

    public bool ChangeZuanShiNumber(int number)
    {
        // Example: with 30 held, spending 50 returns false and changes nothing. Spending 20 leaves
        // 10.
        if (zuanshiNumber >= number)
        {
            zuanshiNumber = zuanshiNumber - number;

            zuanshiNumberText.text = zuanshiNumber.ToString();
            //调用修改接口
            
            DataUserProps.ModifyUserItem((int)PropsType.DIAMOND,-number);

            return true;
        }
        return false;
    } 

    public void ChangeNumber(int number)
    {
        zuanshiNumber = zuanshiNumber + number;

        zuanshiNumberText.text = zuanshiNumber.ToString();
    }


}
