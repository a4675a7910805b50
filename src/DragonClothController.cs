/*
 * Dresses a dragon in Awake from the user's saved hat, skin and shoe choices. It swaps the first
 * child under the head and under each shoe mount for prefabs loaded by prop id, sets the skin
 * texture on each body renderer, and moves the new pieces to this object's layer.
 */
using UnityEngine;

public class DragonClothController : MonoBehaviour
{
    public SkinnedMeshRenderer[] bodys;
    public Transform head;
    public Transform[] shoes;

    void Awake()
    {
        SzUserDragon hat = DataUserDragon.GetDragonHat();
        SzUserDragon skin = DataUserDragon.GetDragonSkin();
        SzUserDragon shoe = DataUserDragon.GetDragonShoe();
        string prefabPath = GlobalResourcesPath.GetDressPrefabPath();

        if (head.childCount > 0)
        {
            //先把原来的帽子摧毁了再换新的
            Destroy(head.GetChild(0).gameObject);
        }
        // The hat prefab name is the prop id plus "H", for example 7 gives "7H".
        GameObject hatObj = Instantiate(ResourcesManager.LoadObject(prefabPath, hat.PropsId + "H"), head);

        hatObj.layer = gameObject.layer;

        // Only the hat and its direct children get the layer; deeper descendants keep their own.
        for (int i = 0; i < hatObj.transform.childCount; i++)
        {
            hatObj.transform.GetChild(i).gameObject.layer = gameObject.layer;
        }
        if (hatObj.GetComponent<Renderer>())
        {
            // The material's shader is replaced by the one Shader.Find returns for the same name.
            hatObj.GetComponent<Renderer>().material.shader = Shader.Find(hatObj.GetComponent<Renderer>().material.shader.name);
        }

        string imagePath = GlobalResourcesPath.GetDressImagePath();
        //换皮肤图
        for (int i = 0; i < bodys.Length; i++)
        {
            // The same texture is used as both the main and the emission map on each body's first
            // material.
            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture = ResourcesManager.LoadTexture(imagePath, skin.PropsId + "M");
            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetTexture("_EmissionMap", ResourcesManager.LoadTexture(imagePath, skin.PropsId + "M"));
            bodys[i].gameObject.layer = gameObject.layer;
        }

        //先把原来的鞋子摧毁了再换新的
        for (int i = 0; i < shoes.Length; i++)
        {
            if (shoes[i].childCount > 0)
            {
                Destroy(shoes[i].GetChild(0).gameObject);
            }
        }

        for (int i = 0; i < shoes.Length; i++)
        {
            // Each mount gets its own prefab by index, so prop id 12 with two mounts loads "12S0"
            // and "12S1".
            GameObject shoeObj = Instantiate(ResourcesManager.LoadObject(prefabPath, shoe.PropsId + "S" + i), shoes[i]);
            if (shoeObj.GetComponent<Renderer>())
            {
                shoeObj.GetComponent<Renderer>().material.shader = Shader.Find(shoeObj.GetComponent<Renderer>().material.shader.name);
            }
            shoeObj.layer = gameObject.layer;
        }
    }
}
