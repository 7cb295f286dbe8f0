/*
 * Holds what a pet display needs by combining the pet's config row with the player's owned pet, if
 * there is one. Each constructor starts from a different input. The first takes an owned pet and
 * assumes its config exists. The second takes a config and looks up ownership. The third takes
 * only an id and accepts a missing config or a pet the player does not own. When the pet is not
 * owned, growth and quality are 0.
 */
using System.Xml.Serialization;

public class PetRoleData
{
    public int id;

    public string name;

    public string introduce;

    public string attackIntroduce;

    public string condition;

    public int modelId;

    public int growth;

    public int element;

    public int quality;

    public bool isNew;

    public bool isBoss;

    public bool isHave;

    public UnityEngine.Vector3 petScale;

    public PetRoleData(PlayerPet playerPet)
    {
        PetConfig petConf = XmlSysConfig.PetConfig.Find(a => a.id == playerPet.petId);

        id = playerPet.petId;
        name = petConf.name;
        introduce = petConf.description;
        attackIntroduce = petConf.skillDesc;
        modelId = petConf.modelId;
        growth = playerPet.growth;
        element = petConf.element;
        quality = playerPet.quality;
        isBoss = petConf.isBoss > 0 ? true : false;
        // Built from a pet the player holds, so ownership is not looked up.
        isHave = true;
        petScale = GetScale(petConf.zoomRate);
    }

    public PetRoleData(PetConfig petConf)
    {
        // Matches by pet id in the player's pet list. A null result means the pet is not owned.
        PlayerPet playerPet = UserInstance.instance.playerExtra.petList.Find(a => a.petId == petConf.id);

        id = petConf.id;
        name = petConf.name;
        introduce = petConf.description;
        attackIntroduce = petConf.skillDesc;
        modelId = petConf.modelId;
        growth = playerPet != null ? playerPet.growth : 0;
        element = petConf.element;
        quality = playerPet != null ? playerPet.quality : 0;
        isBoss = petConf.isBoss > 0 ? true : false;
        isHave = playerPet != null ? true : false;
        petScale = GetScale(petConf.zoomRate);
    }

    public PetRoleData(int id)
    {
        PetConfig petConf = XmlSysConfig.PetConfig.Find(a => a.id == id);
        PlayerPet playerPet = petConf != null ? UserInstance.instance.playerExtra.petList.Find(a => a.petId == petConf.id) : null;

        this.id = id;
        // With no config row the fields fall back to empty strings, 0, false and a fixed skill
        // text. The scale defaults to 100, which is 1.
        this.name = petConf != null ? petConf.name : string.Empty;
        this.introduce = petConf != null ? petConf.description : string.Empty;
        this.attackIntroduce = petConf != null ? petConf.skillDesc : "Hit the probability of causing the enemy dizzy.";
        this.modelId = petConf != null ? petConf.modelId : 0;
        this.growth = playerPet != null ? playerPet.growth : 0;
        this.element = petConf != null ? petConf.element : 0;
        this.quality = playerPet != null ? playerPet.quality : 0;
        this.isBoss = petConf != null && petConf.isBoss > 0;
        this.isHave = playerPet != null ? true : false;
        this.petScale = GetScale(petConf != null ? petConf.zoomRate : 100);
    }

    /// <summary>
    /// Treats zoom as a percentage and applies it equally on all three axes. For example, 150 gives
    /// (1.5, 1.5, 1.5).
    /// </summary>
    private static UnityEngine.Vector3 GetScale(int zoom)
    {
        return new UnityEngine.Vector3(zoom / 100f, zoom / 100f, zoom / 100f);
    }
}
