/*
 * Converts a save document rooted at HeroG to a compact encoded JSON text and back. XMLToDBLook
 * flattens each section into DB_Look, joining nested records with the FH.cut01 to FH.cut05
 * separators and passing every value through FH.HWToFW; the result is serialized with LitJson and
 * passed through HeroCode.Encode. The reverse path runs FWToHW and HeroCode.Decode, deserializes,
 * and DBLookToXML splits the strings again with _Cut, rebuilding the XML by concatenation in a
 * fixed section order. HeroToJSON and JSONToHero do the same for a bare list of HeroG/Equip
 * records in a shorter nine-field form.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using LitJson;

public class User_Data {
    //json屬性結構-----------------------------------------------------------------
    class C_Equips {
        /// <summary>
        /// Equipment section: D1 carries MaxAutoID and D2 to D6 the flattened records of Weapons,
        /// Armors, Helmet, Adornment and Unit in that order; a group with no Equip nodes is stored
        /// as a single NULL entry.
        /// </summary>
        public string D1 = string.Empty;

        public List<string> D2 = new List<string>();
        public List<string> D3 = new List<string>();
        public List<string> D4 = new List<string>();
        public List<string> D5 = new List<string>();
        public List<string> D6 = new List<string>();
    }

    /// <summary>
    /// Army section: G1 holds AutoID, Front, Center, Back and UnlockTroop joined by FH.cut02, and
    /// G2 one flattened record per Units/unit node, with no NULL placeholder when there are none.
    /// </summary>
    class C_Army {
        public string G1 = string.Empty;
        public List<string> G2 = new List<string>();
    }

    /// <summary>
    /// Serialized root object; each field holds one HeroG section, and DBLookToXML shows which
    /// element each one becomes.
    /// </summary>
    class DB_Look {
        public string A0 = string.Empty;
        public string B0 = string.Empty;
        public string C0 = string.Empty;
        public C_Equips D0 = new C_Equips();
        public string E0 = string.Empty;
        public string F0 = string.Empty;
        public C_Army G0 = new C_Army();
        public string H0 = string.Empty;
        public string I0 = string.Empty;
        public string J0 = string.Empty;
        public string K0 = string.Empty;
        public List<string> L0 = new List<string>();
        public string M0 = string.Empty;
        //跳過Msg_Sys 歷史訊息
        public string O0 = string.Empty;
        public string P0 = string.Empty;
        public string Q0 = string.Empty;
        public string R0 = string.Empty;
    } //存檔基礎格式

    /// <summary>
    /// Used only by the Hero conversions; Equip holds one nine-field record per HeroG/Equip node,
    /// or a single NULL entry when there are none.
    /// </summary>
    class HeroD {
        public List<string> Equip = new List<string>();
    }
    //----------------------------------------------------------------

    FWandHW FH = new FWandHW();

    //轉換主功能
    public User_Data() {

    }

    //JSON格式儲存資料
    public string XMLToJSON(string InValue) {
        // The XML is parsed into DB_Look first; the JSON text LitJson makes from it is then run
        // through HeroCode.Encode before being returned.
        DB_Look MainData = XMLToDBLook(InValue);

        string OutValue = HeroCode.Encode(JsonMapper.ToJson(MainData)); ;
        return OutValue;
    }
    public string HeroToJSON(string InValue) {
        XmlDocument MainData = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities named in the input.
        MainData.XmlResolver = null;
        MainData.LoadXml(InValue);

        HeroD Hero = new HeroD();
        // Only the HeroG/Equip children are read; everything else in the document is ignored.
        Hero.Equip = GetEquipLsByNodeList_Hero(MainData.SelectNodes("HeroG/Equip"));

        string R = JsonMapper.ToJson(Hero);

        return HeroCode.Encode(R);
    }
    //解讀JSON
    public string JSONToXML(string InValue) {
        // FWToHW is applied to the whole incoming text before HeroCode.Decode, then LitJson fills
        // a DB_Look whose strings DBLookToXML splits back into elements.
        DB_Look MainData = JsonMapper.ToObject<DB_Look>(HeroCode.Decode(FWToHW(InValue)));

        return DBLookToXML(MainData);
    }
    public string JSONToHero(string InValue) {
        // The decoded text is read as a HeroD object, and each Equip string is split into the
        // 9-field hero record.
        string Data = HeroCode.Decode(FWToHW(InValue));

        List<string> MainData = JsonMapper.ToObject<HeroD>(Data).Equip;

        return HeroEqToXML(MainData);
    }






    //ToJSON的時候執行
    //讀取--------------------------------------------------------------------------
    DB_Look XMLToDBLook(string InValue) {
        XmlDocument MainData = new XmlDocument();
        MainData.XmlResolver = null;
        MainData.LoadXml(InValue);

        // Every path read below with SelectSingleNode must exist, because HWToFW reads InnerText
        // from the returned node and a missing node returns null.
        DB_Look D = new DB_Look();

        // Values sharing one DB_Look string are joined with FH.cut02; for example GameVersion 3
        // and SaveVersion 7 are stored as 3, FH.cut02, 7, which DBLookToXML splits into pieces 0
        // and 1.
        D.A0 =
            //遊戲紀錄與版本號
            HWToFW(MainData.SelectSingleNode("HeroG/GameVersion")) + FH.cut02 +
            //紀錄號
            HWToFW(MainData.SelectSingleNode("HeroG/SaveVersion"));
        D.B0 =
            //金錢
            HWToFW(MainData.SelectSingleNode("HeroG/Money"));
        D.C0 =
            //徽章
            HWToFW(MainData.SelectSingleNode("HeroG/Badge"));
        D.D0 =
            //裝備系統
            GetEquipsByNode(MainData.SelectSingleNode("HeroG/Equips"));
        D.E0 =
            //道具
            GetItemSysByNode(MainData.SelectSingleNode("HeroG/ItemSys"));
        // The five slot values keep this order; GetXMLByHero reads them back by index 0 to 4.
        D.F0 =
            //英雄狀態
            HWToFW(MainData.SelectSingleNode("HeroG/Hero/Weapon")) + FH.cut02 +
            HWToFW(MainData.SelectSingleNode("HeroG/Hero/Aromr")) + FH.cut02 +
            HWToFW(MainData.SelectSingleNode("HeroG/Hero/Helment")) + FH.cut02 +
            HWToFW(MainData.SelectSingleNode("HeroG/Hero/Adronment1")) + FH.cut02 +
            HWToFW(MainData.SelectSingleNode("HeroG/Hero/Adronment2"));
        D.G0 =
            //軍備
            GetArmyByNode(MainData.SelectSingleNode("HeroG/Army"));
        D.H0 =
            //資訊收集
            GetICByStr(HWToFW(MainData.SelectSingleNode("HeroG/InformationCollection")));
        D.I0 =
            //任務系統
            HWToFW(MainData.SelectSingleNode("HeroG/Mission/Complete")) + FH.cut02 +
            HWToFW(MainData.SelectSingleNode("HeroG/Mission/Accept")) + FH.cut02 +
            HWToFW(MainData.SelectSingleNode("HeroG/Mission/Read"));
        D.J0 =
            //惡魔蛋
            HWToFW(MainData.SelectSingleNode("HeroG/Egg/Egg")) + FH.cut02 +
            HWToFW(MainData.SelectSingleNode("HeroG/Egg/Count"));
        D.K0 =
            //科技
            GetTecByNodeList(MainData.SelectNodes("HeroG/TecSys/TecLs/Tec"));
        D.L0 =
            //探索紀錄
            GetStageSysByNodeList(MainData.SelectNodes("HeroG/StageSys/StageLs/Stage"));
        D.M0 =
            //建築系統
            GetBuildingSysByNodeList(MainData.SelectSingleNode("HeroG/BuildingSys"));
        D.O0 =
            //怪物圖鑑
            GetMBookByNodeList(MainData.SelectNodes("HeroG/MonsterBook/books/M"));
        D.P0 =
            //成就系統
            GetAchVByNodeList(MainData.SelectSingleNode("HeroG/Achievement"));
        D.Q0 =
            //商人聲望
            GetCByStr(HWToFW(MainData.SelectSingleNode("HeroG/Competence")));
        D.R0 =
            //玩家暱稱
            GetPNameByStr(HWToFW(MainData.SelectSingleNode("HeroG/PlayerName")));

        return D;
    }
    //寫入--------------------------------------------------------------------------
    string DBLookToXML(DB_Look Data) {
        // Builds the XML as one string in the same section order as the source, each helper
        // returning a complete element with its values passed through FWToHW.
        string R = string.Empty;

        R += "<HeroG>";
        //遊戲紀錄與版本號
        R += "<GameVersion>" + FWToHW(_Cut(Data.A0, FH.cut02)[0]) + "</GameVersion>" +
             //紀錄號
             "<SaveVersion>" + FWToHW(_Cut(Data.A0, FH.cut02)[1]) + "</SaveVersion>" +
             //金錢
             "<Money>" + FWToHW(Data.B0) + "</Money>" +
             //徽章
             "<Badge>" + FWToHW(Data.C0) + "</Badge>";
        //裝備系統
        R += "<Equips>";
        // Each equipment group becomes its own container element, written as a self-closing tag
        // when its list holds only NULL.
        R += "<MaxAutoID>" + FWToHW(Data.D0.D1) + "</MaxAutoID>" +
             GetXMLByEquipLs("Weapons", Data.D0.D2) +
             GetXMLByEquipLs("Armors", Data.D0.D3) +
             GetXMLByEquipLs("Helmet", Data.D0.D4) +
             GetXMLByEquipLs("Adornment", Data.D0.D5) +
             GetXMLByEquipLs("Unit", Data.D0.D6);
        // MailSys is written below as a fixed empty element, because DB_Look carries no mail data.
        R += "</Equips>";
        //道具(這個內容比較多故設置一個副函式)
        R += GetXMLByItem(Data.E0);
        //英雄資料
        R += GetXMLByHero(Data.F0);
        //軍備資料
        R += GetXMLByArmy(Data.G0);
        //資訊收集
        R += GetXMLByIC(Data.H0);
        //任務系統
        R += GetXMLByMission(Data.I0);
        //惡魔蛋
        R += GetXMLByEgg(Data.J0);
        //科技
        R += GetXMLByTec(Data.K0);
        //探索紀錄
        R += GetXMLByStage(Data.L0);
        //建築系統
        R += GetXMLByBuild(Data.M0);
        //郵件系統
        R += "<MailSys><Mail/></MailSys>";
        //怪物圖鑑
        R += GetXMLByMBook(Data.O0);
        //成就系統
        R += GetXMLByAchV(Data.P0);
        //商人聲望
        R += GetXMLByCompetence(Data.Q0);               
        //玩家暱稱
        R += GetXMLByPlayerName(Data.R0);

        R += "</HeroG>";

        return R;
    }
    /// <summary>
    /// Rebuilds a HeroG document of Equip elements from the nine-field records of
    /// GetEquipLsByNodeList_Hero; fields are taken by position 0 to 8, with position 6 holding the
    /// affix list.
    /// </summary>
    string HeroEqToXML(List<string> InEquips) {
        string R = string.Empty;

        R += "<HeroG>";
        for (int i = 0; i < InEquips.Count; i++) {
            string T = InEquips[i];
            // Empty strings and the NULL placeholder written for an empty list are skipped, so an
            // empty list yields an empty HeroG element.
            if (T == string.Empty || T == "NULL") {
                continue;
            }
            // _Cut splits on the first character only; each record must yield at least nine pieces
            // or indexing C throws IndexOutOfRangeException.
            string[] C = _Cut(T, ";");

            R += "<Equip>" +
                    "<ID>" + FWToHW(C[0]) + "</ID>" +
                    "<Link>" + FWToHW(C[1]) + "</Link>" +
                    "<DmgMin>" + FWToHW(C[2]) + "</DmgMin>" +
                    "<DmgMax>" + FWToHW(C[3]) + "</DmgMax>" +
                    "<Def>" + FWToHW(C[4]) + "</Def>" +
                    "<Skin>" + FWToHW(C[5]) + "</Skin>";
            R += GetXMLByAffixLs(true, C[6]);
            R += "<Dodge>" + FWToHW(C[7]) + "</Dodge>" +
                    "<SkillPower>" + FWToHW(C[8]) + "</SkillPower>" +
                    "</Equip>";
        }

        R += "</HeroG>";
        return R;
    }
    //-----------------------------------------------------------------
    //裝備
    C_Equips GetEquipsByNode(XmlNode InNode) {
        // InNode must be the Equips element; each of the five groups is read from its own Equip
        // children.
        C_Equips R = new C_Equips();

        R.D1 = HWToFW(InNode.SelectSingleNode("MaxAutoID"));
        R.D2 = GetEquipLsByNodeList(InNode.SelectNodes("Weapons/Equip"));
        R.D3 = GetEquipLsByNodeList(InNode.SelectNodes("Armors/Equip"));
        R.D4 = GetEquipLsByNodeList(InNode.SelectNodes("Helmet/Equip"));
        R.D5 = GetEquipLsByNodeList(InNode.SelectNodes("Adornment/Equip"));
        R.D6 = GetEquipLsByNodeList(InNode.SelectNodes("Unit/Equip"));

        return R;
    }
    List<string> GetEquipLsByNodeList(XmlNodeList InNodeLs) {
        List<string> R = new List<string>();
        // Each Equip node becomes one 13-field record in this order: ID, Link, DmgMin, DmgMax,
        // Def, Skin, SkinSW, Exp, affixes, Dodge, SkillPower, Read, Lock; GetXMLByEquipLs reads
        // them back by the same positions 0 to 12.
        for (int i = 0; i < InNodeLs.Count; i++) {
            string A = string.Empty;
            A =
            HWToFW(InNodeLs.Item(i).SelectSingleNode("ID")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Link")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("DmgMin")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("DmgMax")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Def")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Skin")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("SkinSW")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Exp")) + FH.cut02 +
            GetAffixLsByNodeList(false, InNodeLs.Item(i).SelectNodes("AffixLs/Affix")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Dodge")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("SkillPower")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Read")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Lock"));
            R.Add(A);
        }
        // An empty group is kept as one NULL entry, which GetXMLByEquipLs recognises and writes as
        // a self-closing element.
        if (R.Count == 0) {
            R.Add("NULL");
        }

        return R;
    }
    List<string> GetEquipLsByNodeList_Hero(XmlNodeList InNodeLs) {
        List<string> R = new List<string>();
        // Hero form of the equip record: nine fields, without SkinSW, Exp, Read and Lock, and with
        // affixes in the short form that has no Level.
        for (int i = 0; i < InNodeLs.Count; i++) {
            string A = string.Empty;
            A =
            HWToFW(InNodeLs.Item(i).SelectSingleNode("ID")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Link")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("DmgMin")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("DmgMax")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Def")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Skin")) + FH.cut02 +
            GetAffixLsByNodeList(true, InNodeLs.Item(i).SelectNodes("AffixLs/Affix")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("Dodge")) + FH.cut02 +
            HWToFW(InNodeLs.Item(i).SelectSingleNode("SkillPower"));
            R.Add(A);
        }
        if (R.Count == 0) {
            R.Add("NULL");
        }

        return R;
    }

    string GetAffixLsByNodeList(bool IsHero, XmlNodeList InNodeLs) {
        // Affixes are separated by FH.cut03 and their parts by FH.cut04: Link, then Level unless
        // IsHero, then the values joined by FH.cut05. For example Link 5, Level 2 and values 10
        // and 20 give 5, cut04, 2, cut04, 10, cut05, 20; with IsHero the 2 and its cut04 are left
        // out.
        string R = string.Empty;

        for (int i = 0; i < InNodeLs.Count; i++) {
            if (i > 0) {
                R += FH.cut03;
            }
            //Link
            R +=
                HWToFW(InNodeLs.Item(i).SelectSingleNode("Link")) + FH.cut04;
            //Level
            if (!IsHero) {
                R +=
                    HWToFW(InNodeLs.Item(i).SelectSingleNode("Level")) + FH.cut04;
            }

            // Values always follow the trailing cut04, so an affix with no values ends in cut04
            // and later splits into an empty last piece.
            XmlNodeList LS = InNodeLs.Item(i).SelectNodes("Values/Value");
            for (int j = 0; j < LS.Count; j++) {
                if (j > 0) {
                    R += FH.cut05;
                }
                R += HWToFW(LS.Item(j));
            }
        }

        return R;
    }

    string GetItemSysByNode(XmlNode InNode) {
        // Items and quest items share this format: entries separated by FH.cut03, each holding ID,
        // Count and Read joined by FH.cut01; an empty list gives an empty string.
        System.Func<XmlNodeList, string> GetItemLsByNodeList = delegate (XmlNodeList InLs) {
            string R = string.Empty;

            for (int i = 0; i < InLs.Count; i++) {
                if (i > 0) {
                    R += FH.cut03;
                }
                R +=
                    HWToFW(InLs.Item(i).SelectSingleNode("ID")) + FH.cut01 +
                    HWToFW(InLs.Item(i).SelectSingleNode("Count")) + FH.cut01 +
                    HWToFW(InLs.Item(i).SelectSingleNode("Read"));
            }

            return R;
        };

        string R = string.Empty;

        // The two lists are joined by FH.cut02, so GetXMLByItem treats piece 0 as Items and any
        // later piece as QuestItems.
        R +=
            GetItemLsByNodeList(InNode.SelectNodes("Items/Item")) + FH.cut02 +
            GetItemLsByNodeList(InNode.SelectNodes("QuestItems/Item"));

        return R;
    }

    C_Army GetArmyByNode(XmlNode InNode) {
        // Each unit becomes ID, Base, affixes, Equipls and Read joined by FH.cut02, read back by
        // GetXMLByUnitLs at positions 0 to 4.
        System.Func<XmlNodeList, List<string>> ExGetUnitLsByNodeList = delegate (XmlNodeList InNodeLs) {
            List<string> U = new List<string>();
            for (int i = 0; i < InNodeLs.Count; i++) {
                string T = string.Empty;
                T +=
                    HWToFW(InNodeLs.Item(i).SelectSingleNode("ID")) + FH.cut02 +
                    HWToFW(InNodeLs.Item(i).SelectSingleNode("Base")) + FH.cut02 +
                    GetAffixLsByNodeList(false, InNodeLs.Item(i).SelectNodes("AffixLs/Affix")) + FH.cut02 +
                    HWToFW(InNodeLs.Item(i).SelectSingleNode("Equipls")) + FH.cut02 +
                    HWToFW(InNodeLs.Item(i).SelectSingleNode("Read"));
                U.Add(T);
            }
            return U;
        };

        C_Army R = new C_Army();
        // The order matters: GetXMLByArmy reads AutoID, Front, Center and Back from pieces 0 to 3
        // and UnlockTroop from piece 4.
        R.G1 =
            HWToFW(InNode.SelectSingleNode("AutoID")) + FH.cut02 +
            HWToFW(InNode.SelectSingleNode("Front")) + FH.cut02 +
            HWToFW(InNode.SelectSingleNode("Center")) + FH.cut02 +
            HWToFW(InNode.SelectSingleNode("Back")) + FH.cut02 +
            HWToFW(InNode.SelectSingleNode("UnlockTroop"));
        R.G2 = ExGetUnitLsByNodeList(InNode.SelectNodes("Units/unit"));

        return R;
    }

    string GetICByStr(string InStr) {
        // Empty text is stored as NULL, and GetXMLByIC writes both NULL and empty as a
        // self-closing element; GetCByStr and GetPNameByStr below do the same for Competence and
        // PlayerName.
        string R = InStr;
        if (R == string.Empty) {
            R = "NULL";
        }

        return R;
    }

    string GetTecByNodeList(XmlNodeList InNodeLs) {
        // Tec entries are separated by FH.cut02 and their ID, Level and Exp by FH.cut01; with no
        // Tec nodes the result is NULL, which GetXMLByTec writes as an empty TecLs.
        string R = string.Empty;

        for (int i = 0; i < InNodeLs.Count; i++) {
            if (i > 0) {
                R += FH.cut02;
            }
            R +=
                HWToFW(InNodeLs.Item(i).SelectSingleNode("ID")) + FH.cut01 +
                HWToFW(InNodeLs.Item(i).SelectSingleNode("Level")) + FH.cut01 +
                HWToFW(InNodeLs.Item(i).SelectSingleNode("Exp"));
        }

        if (R == string.Empty) {
            R = "NULL";
        }

        return R;
    }

    List<string> GetStageSysByNodeList(XmlNodeList InNodeLs) {
        // Each Stage node becomes ID, Level and its Info list joined by FH.cut02; Info entries are
        // separated by FH.cut03 and hold LV, HT and ET joined by FH.cut01. Unlike most sections an
        // empty stage list stays an empty list rather than NULL.
        System.Func<XmlNodeList, string> GetInfoByNodeList = delegate (XmlNodeList InLs) {
            string R = string.Empty;

            for (int i = 0; i < InLs.Count; i++) {
                if (i > 0) {
                    R += FH.cut03;
                }
                R +=
                    HWToFW(InLs.Item(i).SelectSingleNode("LV")) + FH.cut01 +
                    HWToFW(InLs.Item(i).SelectSingleNode("HT")) + FH.cut01 +
                    HWToFW(InLs.Item(i).SelectSingleNode("ET"));
            }

            return R;
        };

        List<string> R = new List<string>();
        for (int i = 0; i < InNodeLs.Count; i++) {
            string A = string.Empty;
            A +=
                HWToFW(InNodeLs.Item(i).SelectSingleNode("ID")) + FH.cut02 +
                HWToFW(InNodeLs.Item(i).SelectSingleNode("Level")) + FH.cut02 +
                GetInfoByNodeList(InNodeLs.Item(i).SelectNodes("Info/Stage"));
            R.Add(A);
        }

        return R;
    }

    string GetBuildingSysByNodeList(XmlNode InNode) {
        // Stored as Shells, FH.cut02, then the buildings separated by FH.cut03, each as Name and
        // Shell joined by FH.cut01; GetXMLByBuild reads these as piece 0 and piece 1.
        System.Func<XmlNodeList, string> GetBuildingLsByNodeList = delegate (XmlNodeList InLs) {
            string R = string.Empty;

            for (int i = 0; i < InLs.Count; i++) {
                if (i > 0) {
                    R += FH.cut03;
                }
                R +=
                    HWToFW(InLs.Item(i).SelectSingleNode("Name")) + FH.cut01 +
                    HWToFW(InLs.Item(i).SelectSingleNode("Shell"));
            }

            return R;
        };

        string R = string.Empty;
        R +=
            HWToFW(InNode.SelectSingleNode("Shells")) + FH.cut02 +
            GetBuildingLsByNodeList(InNode.SelectNodes("BuildingLs/Building"));

        return R;
    }

    string GetMBookByNodeList(XmlNodeList InNodeLs) {
        // MonsterBook entries use the same layout as Tec: FH.cut02 between entries, FH.cut01
        // between id, kill and rwd, and NULL when there are none.
        string R = string.Empty;

        for (int i = 0; i < InNodeLs.Count; i++) {
            if (i > 0) {
                R += FH.cut02;
            }
            R +=
                HWToFW(InNodeLs.Item(i).SelectSingleNode("id")) + FH.cut01 +
                HWToFW(InNodeLs.Item(i).SelectSingleNode("kill")) + FH.cut01 +
                HWToFW(InNodeLs.Item(i).SelectSingleNode("rwd"));
        }

        if (R == string.Empty) {
            R = "NULL";
        }

        return R;
    }

    string GetAchVByNodeList(XmlNode InNode) {
        string R = string.Empty;
        // Only the text of the R child is kept; InNode must be the Achievement element.
        R += HWToFW(InNode.SelectSingleNode("R"));
        if (R == string.Empty) {
            R = "NULL";
        }
        return R;
    }

    string GetCByStr(string InStr) {
        string R = InStr;
        if (R == string.Empty) {
            R = "NULL";
        }

        return R;
    }
    string GetPNameByStr(string InStr) {
        string R = InStr;
        if (R == string.Empty) {
            R = "NULL";
        }

        return R;
    }

















    //XML的編寫-------------------------------------------------------------------
    //裝備
    string GetXMLByEquipLs(string FaNode, List<string> Data) {
        string R = string.Empty;

        // An empty list, or one holding only the NULL placeholder, becomes a self-closing element
        // named by FaNode.
        if (Data.Count == 0) {
            return "<" + FaNode + "/>";
        } else if (Data.Count == 1 && Data[0] == "NULL") {
            return "<" + FaNode + "/>";
        }

        R += "<" + FaNode + ">";
        for (int i = 0; i < Data.Count; i++) {
            // Records are split on ';' and read by position 0 to 12 in the order
            // GetEquipLsByNodeList listed the fields; position 8 holds the affix list.
            string[] C = _Cut(Data[i], ";");

            R +=
                "<Equip>" +
                    "<ID>" + FWToHW(C[0]) + "</ID>" +
                    "<Link>" + FWToHW(C[1]) + "</Link>" +
                    "<DmgMin>" + FWToHW(C[2]) + "</DmgMin>" +
                    "<DmgMax>" + FWToHW(C[3]) + "</DmgMax>" +
                    "<Def>" + FWToHW(C[4]) + "</Def>" +
                    "<Skin>" + FWToHW(C[5]) + "</Skin>" +
                    "<SkinSW>" + FWToHW(C[6]) + "</SkinSW>" +
                    "<Exp>" + FWToHW(C[7]) + "</Exp>";
            R += GetXMLByAffixLs(false, C[8]);
            R +=
                    "<Dodge>" + FWToHW(C[9]) + "</Dodge>" +
                    "<SkillPower>" + FWToHW(C[10]) + "</SkillPower>" +
                    "<Read>" + FWToHW(C[11]) + "</Read>" +
                    "<Lock>" + FWToHW(C[12]) + "</Lock>" +
                "</Equip>";
        }
        R += "</" + FaNode + ">";

        return R;
    }
    string GetXMLByAffixLs(bool IsHero, string InData) {
        // Pieces of each affix are read by position, so piece 1 is Level in the full form but the
        // values in the hero form, and piece 2 holds the values only in the full form; pieces past
        // those are ignored and an empty input gives an empty AffixLs.
        string R = string.Empty;

        if (InData == string.Empty) {
            R += "<AffixLs/>";
        } else {
            // _Cut uses only the first character of each separator.
            string[] C = _Cut(InData, FH.cut03);
            R += "<AffixLs>";
            for (int i = 0; i < C.Length; i++) {
                R += "<Affix>";
                string[] C2 = _Cut(C[i], FH.cut04);
                for (int j = 0; j < C2.Length; j++) {
                    if (j == 0) {
                        R +=
                            "<Link>" + FWToHW(C2[j]) + "</Link>";
                    } else if (j == 1) {
                        if (!IsHero) {
                            R +=
                                "<Level>" + FWToHW(C2[j]) + "</Level>";
                        } else {
                            R += "<Values>";
                            string[] C3 = _Cut(C2[j], FH.cut05);
                            for (int k = 0; k < C3.Length; k++) {
                                R +=
                                    "<Value>" + FWToHW(C3[k]) + "</Value>";
                            }
                            R += "</Values>";
                        }
                    } else if (j == 2 && !IsHero) {
                        // The values piece splits on FH.cut05; an empty piece, as left by an affix
                        // without values, still yields one empty Value element.
                        R += "<Values>";
                        string[] C3 = _Cut(C2[j], FH.cut05);
                        for (int k = 0; k < C3.Length; k++) {
                            R +=
                                "<Value>" + FWToHW(C3[k]) + "</Value>";
                        }
                        R += "</Values>";
                    }
                }
                R += "</Affix>";
            }
            R += "</AffixLs>";
        }

        return R;
    }
    //道具
    string GetXMLByItem(string InData) {
        string R = string.Empty;

        R += "<ItemSys>";

        // Piece 0 fills Items and every later piece QuestItems; GetItemSysByNode writes exactly
        // two pieces.
        string[] C1 = _Cut(InData, FH.cut02);
        for (int i = 0; i < C1.Length; i++) {
            string A = string.Empty;
            string[] C2 = _Cut(C1[i], FH.cut03); ;
            for (int j = 0; j < C2.Length; j++) {
                // An empty list splits into one empty piece, which this check skips, leaving an
                // empty Items or QuestItems element.
                if (C2[j] != string.Empty && C2[j] != "NULL") {
                    string[] C3 = _Cut(C2[j], FH.cut01);
                    A +=
                    "<Item>" + 
                        "<ID>" + FWToHW(C3[0]) + "</ID>" +
                        "<Count>" + FWToHW(C3[1]) + "</Count>" +
                        "<Read>" + FWToHW(C3[2]) + "</Read>" +
                    "</Item>";
                }
            }
            if (i == 0) {
                R += "<Items>" + A + "</Items>";
            } else {
                R += "<QuestItems>" + A + "</QuestItems>";
            }
        }

        R += "</ItemSys>";

        return R;
    }
    string GetXMLByHero(string InData) {
        string R = string.Empty;

        if (InData == string.Empty) {
            R = "<Hero/>";
        } else {
            // Pieces 0 to 4 are the slots XMLToDBLook wrote for Weapon, Aromr, Helment, Adronment1
            // and Adronment2.
            string[] C1 = _Cut(InData, FH.cut02);
            R =
            "<Hero>" +
                "<Weapon>" + FWToHW(C1[0]) + "</Weapon>" +
                "<Aromr>" + FWToHW(C1[1]) + "</Aromr>" +
                "<Helment>" + FWToHW(C1[2]) + "</Helment>" +
                "<Adronment1>" + FWToHW(C1[3]) + "</Adronment1>" +
                "<Adronment2>" + FWToHW(C1[4]) + "</Adronment2>" +
            "</Hero>";
        }

        return R;
    }
    string GetXMLByArmy(C_Army InData) {
        string R = string.Empty;

        string[] C1 = _Cut(InData.G1, FH.cut02);
        R =
            "<Army>" +
                "<AutoID>" + FWToHW(C1[0]) + "</AutoID>" +
                "<Front>" + FWToHW(C1[1]) + "</Front>" +
                "<Center>" + FWToHW(C1[2]) + "</Center>" +
                "<Back>" + FWToHW(C1[3]) + "</Back>";
        // Units are inserted between Back and UnlockTroop to keep the element order of the source
        // document.
        R += GetXMLByUnitLs(InData.G2);
        R +=
                "<UnlockTroop>" + FWToHW(C1[4]) + "</UnlockTroop>" +
            "</Army>";

        return R;
    }
    string GetXMLByIC(string InIC) {
        if (InIC == "NULL" || InIC == string.Empty) {
            return "<InformationCollection/>";
        } else {
            return "<InformationCollection>" + FWToHW(InIC) + "</InformationCollection>";
        }
    }
    string GetXMLByUnitLs(List<string> Data) {
        string R = string.Empty;

        // G2 has no NULL placeholder, so only a truly empty list becomes a self-closing Units
        // element.
        if (Data.Count == 0) {
            return "<Units/>";
        }

        R += "<Units>";
        for (int i = 0; i < Data.Count; i++) {
            string[] C = _Cut(Data[i], FH.cut02);

            R +=
                "<unit>" +
                    "<ID>" + FWToHW(C[0]) + "</ID>" +
                    "<Base>" + FWToHW(C[1]) + "</Base>";
            R += GetXMLByAffixLs(false, C[2]);
            R +=
                    "<Equipls>" + FWToHW(C[3]) + "</Equipls>" +
                    "<Read>" + FWToHW(C[4]) + "</Read>" +
                "</unit>";
        }
        R += "</Units>";

        return R;
    }
    string GetXMLByMission(string InData) {
        string R = string.Empty;

        if (InData == string.Empty) {
            R += "<Mission/>";
        } else {
            // Pieces 0 to 2 are Complete, Accept and Read in the order XMLToDBLook joined them.
            string[] C1 = _Cut(InData, FH.cut02);
            R = "<Mission>" +
                "<Complete>" + FWToHW(C1[0]) + "</Complete>" +
                "<Accept>" + FWToHW(C1[1]) + "</Accept>" +
                "<Read>" + FWToHW(C1[2]) + "</Read>" +
            "</Mission>";
        }

        return R;
    }
    string GetXMLByEgg(string InData) {
        string R = string.Empty;

        if (InData == string.Empty) {
            R += "<Egg/>";
        } else {
            string[] C1 = _Cut(InData, FH.cut02);
            // The egg value sits in an Egg element nested inside Egg, matching the HeroG/Egg/Egg
            // path XMLToDBLook reads.
            R = "<Egg>" +
                "<Egg>" + FWToHW(C1[0]) + "</Egg>" +
                "<Count>" + FWToHW(C1[1]) + "</Count>" +
                "</Egg>";
        }

        return R;
    }
    string GetXMLByTec(string InData) {
        string R = string.Empty;

        R += "<TecSys>";
        // NULL stands for no Tec entries, as written by GetTecByNodeList.
        if (InData == string.Empty || InData == "NULL") {
            R += "<TecLs/>";
        } else {
            string[] C1 = _Cut(InData, FH.cut02);
            R += "<TecLs>";
            for (int i = 0; i < C1.Length; i++) {
                string[] C2 = _Cut(C1[i], FH.cut01);
                R +=
                "<Tec>" +
                    "<ID>" + FWToHW(C2[0]) + "</ID>" +
                    "<Level>" + FWToHW(C2[1]) + "</Level>" +
                    "<Exp>" + FWToHW(C2[2]) + "</Exp>" +
                "</Tec>";
            }
            R += "</TecLs>";
        }
        R += "</TecSys>";

        return R;
    }
    string GetXMLByStage(List<string> InData) {
        string R = string.Empty;

        R += "<StageSys>";
        // No NULL placeholder is used for stages, so an empty list gives a self-closing StageLs.
        if (InData.Count == 0) {
            R += "<StageLs/>";
        } else {
            R += "<StageLs>";
            for (int i = 0; i < InData.Count; i++) {
                string[] C1 = _Cut(InData[i], FH.cut02);
                R +=
                "<Stage>" +
                    "<ID>" + FWToHW(C1[0]) + "</ID>" +
                    "<Level>" + FWToHW(C1[1]) + "</Level>" +
                    "<Info>";
                // A stage with no Info entries still splits into one empty piece, which is
                // skipped.
                string[] C2 = _Cut(C1[2], FH.cut03);
                for (int j = 0; j < C2.Length; j++) {
                    if (C2[j] == string.Empty) {
                        continue;
                    }
                    string[] C3 = _Cut(C2[j], FH.cut01);
                    R +=
                    "<Stage>" +
                        "<LV>" + FWToHW(C3[0]) + "</LV>" +
                        "<HT>" + FWToHW(C3[1]) + "</HT>" +
                        "<ET>" + FWToHW(C3[2]) + "</ET>" +
                    "</Stage>";
                }
                R +=
                    "</Info>" +
                "</Stage>";
            }
            R += "</StageLs>";
        }
        R += "</StageSys>";

        return R;
    }
    string GetXMLByBuild(string InData) {
        string R = string.Empty;

        R += "<BuildingSys>";
        // Piece 0 is the Shells text and piece 1 the building list; Shells becomes self-closing
        // when its text is empty.
        string[] C1 = _Cut(InData, FH.cut02);
        if (C1[0] == string.Empty) {
            R += "<Shells/>";
        } else {
            R += "<Shells>" + FWToHW(C1[0]) + "</Shells>";
        }
        R += "<BuildingLs>";
        // An empty building list still splits into one empty piece, which is skipped.
        string[] C2 = _Cut(C1[1], FH.cut03);
        for (int i = 0; i < C2.Length; i++) {
            if (C2[i] == string.Empty) {
                continue;
            }
            string[] C3 = _Cut(C2[i], FH.cut01);
            R +=
            "<Building>" +
                "<Name>" + FWToHW(C3[0]) + "</Name>" +
                "<Shell>" + FWToHW(C3[1]) + "</Shell>" +
            "</Building>";
        }
        R += "</BuildingLs></BuildingSys>";

        return R;
    }





    string GetXMLByMBook(string InData) {
        string R = string.Empty;

        R += "<MonsterBook>";
        // NULL stands for no monster entries, as written by GetMBookByNodeList; otherwise entries
        // split on FH.cut02 and fields on FH.cut01.
        if (InData == string.Empty || InData == "NULL") {
            R += "<books/>";
        } else {
            R += "<books>";
            string[] C1 = _Cut(InData, FH.cut02);
            for (int i = 0; i < C1.Length; i++) {
                string[] C2 = _Cut(C1[i], FH.cut01);
                R +=
                "<M>" +
                    "<id>" + FWToHW(C2[0]) + "</id>" +
                    "<kill>" + FWToHW(C2[1]) + "</kill>" +
                    "<rwd>" + FWToHW(C2[2]) + "</rwd>" +
                "</M>";
            }
            R += "</books>";
        }
        R += "</MonsterBook>";

        return R;
    }
    string GetXMLByAchV(string InData) {
        string R = string.Empty;

        R += "<Achievement>";
        if (InData == string.Empty || InData == "NULL") {
            R += "<R/>";
        } else {
            R += "<R>" + FWToHW(InData) + "</R>";
        }
        R += "</Achievement>";

        return R;
    }
    string GetXMLByCompetence(string InData) {
        if (InData == string.Empty || InData == "NULL") {
            return "<Competence/>";
        } else {
            return "<Competence>" + FWToHW(InData) + "</Competence>";
        }
    }
    string GetXMLByPlayerName(string InData) {
        if (InData == string.Empty || InData == "NULL") {
            return "<PlayerName/>";
        } else {
            return "<PlayerName>" + FWToHW(InData) + "</PlayerName>";
        }
    }
    //-------------------------------------------------------------------------------------------
    //Xml處理
    string HWToFW(XmlNode InS) {
        // Only this overload recreates FH when it is null; the others use it directly. InS must
        // not be null, since its InnerText is read.
        if (FH == null) {
            FH = new FWandHW();
        }
        return FH.HWToFW(InS.InnerText);
    }
    string HWToFW(string InS) {
        return FH.HWToFW(InS);
    }
    string FWToHW(XmlNode InS) {
        return FH.FWToHW(InS.InnerText);
    }
    string FWToHW(string InS) {
        return FH.FWToHW(InS);
    }

    /// <summary>
    /// Split uses only InCut[0], so a longer separator splits on its first character alone, and
    /// InCut must not be empty. Empty pieces are kept: an empty string gives one empty piece, and
    /// text ending in the separator gives an empty last piece.
    /// </summary>
    string[] _Cut(string InDtat, string InCut) {
        string[] R = InDtat.Split(InCut[0]);
        return R;
    }
}
