/*
 * Launches a skill's projectile effects and then schedules the hit. After the base launch step, a
 * projectile prefab from ballisticGos is spawned at the caster's skillPos2 and moved in a straight
 * line over flyTime. SkillHit then runs after the same flyTime through Invoke. The value of
 * sc.artPlayType picks the shape: "2" sends one projectile to each defender, "4" sends one
 * projectile to a fixed side position, and "3" sends one projectile per defender that has a
 * matching negative HP entry.
 */
using UnityEngine;
using DG.Tweening;
public class BallisticSkillCost : BaseSkillCost {
	public override void SkillBallistic(){
		base.SkillBallistic();
		// If the list is empty or its first slot is null, nothing is launched, but the Invoke
		// below still runs SkillHit after flyTime.
		if(ballisticGos!=null && ballisticGos.Count>0 && ballisticGos[0] !=null){
            if (sc.artPlayType == "2")
            {
                foreach (var d in defens)
                {
                    GameObject go = Instantiate(ballisticGos[0], chara.skillPos2.position, Quaternion.identity) as GameObject;
                    go.transform.LookAt(d.skillPos2.position);
                    go.transform.DOMove(d.skillPos2.position, flyTime).
                        OnComplete(() =>
                        {
                            Destroy(go);
                        }).SetEase(Ease.Linear);

                    go.AddComponent<Destroy>().lifetime = flyTime + 0.2f;
                }
            }
            else if(sc.artPlayType == "4")
            {
				// The target side comes from the first defender's isLeft flag, so defencers must
				// hold at least one entry here.
				Vector3 pos = r.battleLine.defencers[0].isLeft? ScenePosField.Ins.leftSkillPos.position:ScenePosField.Ins.rightSkillPos.position;
				GameObject go = Instantiate(ballisticGos[0], chara.skillPos2.position, Quaternion.identity) as GameObject;
				go.transform.DOLookAt(pos, flyTime);
				go.transform.DOMove(pos, flyTime).
					OnComplete(() =>
					{
						Destroy(go);
					}).SetEase(Ease.Linear);
            }
			else if (sc.artPlayType == "3")
			{
				foreach (var d in defens)
				{
					// Only a defender with an entry whose first hp value is negative gets a
					// projectile. Its magicId picks the prefab by name substring, so magicId 12
					// matches a prefab whose name contains "12", which includes "120".
					AttackEffect ae =r.battleLine.list.Find(a=>a.defenceRoleId == d.roleId && a.defencerLeft == d.isLeft && a.hp!= null && a.hp.Count>0 && a.hp[0] < 0);
					if(ae!=null){
						GameObject mGo = ballisticGos.Find(a=>a.name.Contains(ae.magicId.ToString()));
						// If no projectile name matches, no projectile is shot at this defender.
						if (mGo == null) continue;
						GameObject go = Instantiate(mGo, chara.skillPos2.position, Quaternion.identity) as GameObject;
						go.transform.LookAt(d.skillPos2.position);
						go.transform.DOMove(d.skillPos2.position, flyTime).
							OnComplete(() =>
							{
								Destroy(go);
							}).SetEase(Ease.Linear);

						go.AddComponent<Destroy>().lifetime = flyTime + 0.2f;
					}
				}
			}else{
				Debug.Log("没有定义的弹道类型");
			}

		}

		// Invoke looks the method up by its string name, so renaming SkillHit stops this call
		// without any compile error.
		Invoke("SkillHit",flyTime);
	}

	public override void SkillHit(){
        Debug.LogError("skill onHit");
		base.SkillHit();
		if(sc.target == 2 && r != null){
			r.OnHit();
		}
	}
}
