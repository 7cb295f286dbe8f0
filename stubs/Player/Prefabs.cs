// The player's prefab table, beside its scene table: for a script that a placeholder answers for,
// what its prefab holds that a job needs and no code sets (which script a part carries, the group
// of its toggles), by the script; the placeholder rule (Engine.FillPlaceholder) gives the rest.
// Art stays blank.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ConsolePlayer
{
    public static partial class Prefabs
    {
        public static void Register()
        {
            Engine.Prefabs.Clear();
            // The role screen's tabs, each its own prefab with its tab script, in the order of the
            // toggles that RoleShowView reads (0 properties, 1 skills, 2 garments, 3 relationships,
            // 4 shape-shifting, 5 rings, 6 rebirth), then reincarnation and the equipment; its
            // toggles are one group, the first checked.
            Add<RoleShowView>(view =>
            {
                view.goList = new List<GameObject>();
                view.toggleList = new List<UIToggle>();
                foreach (Type tab in new[] { typeof(PlayerProperty), typeof(SkillShow), typeof(Fashion), typeof(RelationShip), typeof(HenshinShow), typeof(Sophistication), typeof(ChangeLife), typeof(Reborn), typeof(Equipment) })
                {
                    string name = tab == typeof(SkillShow) ? "Skill" : tab.Name;
                    view.goList.Add(Resources.Load<GameObject>("Prefab_" + name).GetComponent(tab).gameObject);
                    UIToggle toggle = Part<UIToggle>(view, "toggle_" + name);
                    toggle.group = 1;
                    toggle.startsActive = view.toggleList.Count == 0;
                    view.toggleList.Add(toggle);
                }
            });
            // The properties tab's equipment panel is its equipment part.
            Add<PlayerProperty>(tab =>
            {
                tab.equipPnaelView = Part<EquipmentPanel>(tab, "equipmentObj");
                tab.equipmentObj = tab.equipPnaelView.gameObject;
            });
            // The experience panel's four bottles (items 12 to 15).
            Add<ExperiencebottlePanel>(panel =>
            {
                panel.bottleNum = Parts<UILabel>(panel, "bottleNum", 4);
                panel.bottleMask = Parts<GameObject>(panel, "bottleMask", 4);
                panel.bottleItem = Parts<GameObject>(panel, "bottleItem", 4);
                panel.LevelUpEff = Parts<GameObject>(panel, "LevelUpEff", 4);
                panel.LevelUpEff1 = Parts<GameObject>(panel, "LevelUpEff1", 4);
                panel.iconList = Parts<UITexture>(panel, "iconList", 4);
            });
            // The four skills of a role.
            Add<SkillShow>(tab => tab.SkillList = Parts<GameObject>(tab, "SkillList", 4));
            // The garments tab: two garments a page, three pages, the first checked.
            Add<Fashion>(tab =>
            {
                tab.fishionName = Parts<UILabel>(tab, "fishionName", 2);
                tab.fishionIsOwn = Parts<UISprite>(tab, "fishionIsOwn", 2);
                tab.fishionFace = Parts<UILabel>(tab, "fishionFace", 2);
                tab.cost = Parts<UILabel>(tab, "cost", 2);
                tab.buyButton = Parts<UISprite>(tab, "buyButton", 2);
                tab.changeButton = Parts<UISprite>(tab, "changeButton", 2);
                tab.clipSpList = Parts<UISprite>(tab, "clipSpList", 2);
                tab.fishionModelPos = Parts<GameObject>(tab, "fishionModelPos", 2);
                tab.toggleObj = Parts<GameObject>(tab, "toggleObj", 3);
                foreach (GameObject page in tab.toggleObj)
                {
                    UIToggle toggle = page.GetComponent<UIToggle>();
                    toggle.group = 2;
                    toggle.startsActive = page == tab.toggleObj[0];
                }
            });
            // The rings tab: three ring slots, named "AttrItem 1" to "AttrItem 3" as the code reads
            // their index, and four candidates.
            Add<Sophistication>(tab =>
            {
                tab.haveAttr = new List<RefreshAttrubute>();
                for (int i = 1; i <= 3; i++) tab.haveAttr.Add(Part<RefreshAttrubute>(tab, "AttrItem " + i));
                tab.newAttr = Parts<RefreshAttrubute>(tab, "newAttr", 4);
            });
            // The furniture upgrade's eleven type buttons, the first children of its scroll view (made
            // before the scroll view's own parts), and their eleven counts.
            Add<UpgradeFurnitureView>(view =>
            {
                Transform list = view.transform.Find("scrollview_furniture");
                view.buttonList = new List<Transform>();
                for (int i = 0; i < 11; i++) view.buttonList.Add(list.Find("buttonList" + i));
                view.scrollview_furniture = list.GetComponent<UIScrollView>();
                view.labelList = Parts<UILabel>(view, "labelList", 11);
            });
            // The profile's CD key panel carries its script.
            Add<ArmyInformationView>(view => view.panel_convertCode = Part<ConvertCode>(view, "panel_convertCode").gameObject);
            // The gold and energy windows' counts: the code keeps the text up to its full-width colon
            // and puts the counts after it.
            Add<BuyGoldEnergyView>(view =>
            {
                view.lbBuyGlodTimes = Part<UILabel>(view, "lbBuyGlodTimes");
                view.lbBuyGlodTimes.text = "今日摇钱次数：（0/0）";
                view.lbBuyEnergyTimes = Part<UILabel>(view, "lbBuyEnergyTimes");
                view.lbBuyEnergyTimes.text = "今日购买体力次数：（0/0）";
            });
            // The first charge's camera holds the role's place, which the code scales as its first child.
            Add<FirstChargeView>(view =>
            {
                view.showCamera = Part<Camera>(view, "showCamera");
                view.rolePos = view.showCamera.transform.Find("rolePos");
            });
            // Star PvE's four tips buttons: their sprites' names, which the buttons take as their normal
            // sprite, end in the state that the code changes (1 normal, 2 chosen, 3 used).
            Add<StarpveView>(view =>
            {
                Func<string, UIButton> button = name =>
                {
                    Part<UISprite>(view, name).spriteName = name + "1";
                    return Part<UIButton>(view, name);
                };
                view.doubleBtn = button("doubleBtn");
                view.resetBtn = button("resetBtn");
                view.helpBtn = button("helpBtn");
                view.clearBtn = button("clearBtn");
                // A friend's row of the helpers' list shows the friend's team on the six heads below its TeamIcon.
                view.friendGo = Part<Transform>(view, "friendGo").gameObject;
                Parts<HeadInfo>(Part<Transform>(view.friendGo.transform, "TeamIcon"), "head", 6);
            });
            // Fields that the prefabs leave empty, which the code sets when it has them: a battle's
            // summoned role, its head items' and head bars' roles and the team's attacker (which
            // nothing sets); the friend list's row that opened a profile.
            Empty<Live>("summonChara");
            Empty<Team>("currAttackCharactor");
            Empty<BattleHeadItem>("chara");
            Empty<HeadHpBar>("chara");
            Empty<OtherPlayerInfoView>("friendsItem");
            RegisterDollHouse();
            RegisterLineups();
        }

        /// <summary>The prefabs of an area, in a file of its own (Prefabs.DollHouse.cs...).</summary>
        static partial void RegisterDollHouse();

        static partial void RegisterLineups();

        private static void Add<T>(Action<T> prefab) where T : Component
        {
            Engine.Prefabs[typeof(T)] = c => prefab((T)c);
        }

        /// <summary>A part of the prefab below its script's object, carrying T (a placeholder's Find adds the child).</summary>
        private static T Part<T>(Component owner, string name) where T : Component
        {
            return owner.transform.Find(name).GetComponent<T>();
        }

        /// <summary>A list of so many parts (objects, or parts carrying T), named name0, name1...</summary>
        private static List<T> Parts<T>(Component owner, string name, int count) where T : UnityEngine.Object
        {
            var parts = new List<T>();
            for (int i = 0; i < count; i++)
            {
                Transform part = owner.transform.Find(name + i);
                parts.Add(typeof(T) == typeof(GameObject) ? (T)(object)part.gameObject : (T)(object)part.GetComponent(typeof(T)));
            }
            return parts;
        }
    }
}
