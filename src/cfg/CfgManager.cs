/*
 * Maps each config file name to the method that parses it. A caller holding a file's bytes looks
 * up the file's name and invokes the matching loader. The registry is rebuilt on every call and
 * holds only delegates; the loaders shown keep their parsed data in their own static fields.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    public class CfgManager
    {
        /// <summary>
        /// Every registered Load method must fit this signature: the whole file as bytes in,
        /// nothing returned.
        /// </summary>
        public delegate void OnLoaded(byte[] bytes);

        public static Dictionary<string, OnLoaded> GetAll()
        {
            // Keys are the Path constants, for example "cfg.BoxCfg.oc" for BoxCfg, so a repeated
            // Path would make Add throw while the registry is built. A new table needs both a Path
            // constant and a line here.
            Dictionary<string, OnLoaded> all = new Dictionary<string, OnLoaded>();
            all.Add(ResSuitCfg.Path, ResSuitCfg.Load);
            all.Add(ShopCfg.Path, ShopCfg.Load);
            all.Add(Area_ProvinceCfg.Path, Area_ProvinceCfg.Load);
            all.Add(HeadFrameCfg.Path, HeadFrameCfg.Load);
            all.Add(FragmentCfg.Path, FragmentCfg.Load);
            all.Add(FamilyName.Path, FamilyName.Load);
            all.Add(SystemMailCfg.Path, SystemMailCfg.Load);
            all.Add(Emoji.Path, Emoji.Load);
            all.Add(InterestCfg.Path, InterestCfg.Load);
            all.Add(GivenName.Path, GivenName.Load);
            all.Add(BoxCfg.Path, BoxCfg.Load);
            all.Add(Strings.Path, Strings.Load);
            all.Add(LevelCfg.Path, LevelCfg.Load);
            all.Add(InterestType.Path, InterestType.Load);
            all.Add(Area_CityCfg.Path, Area_CityCfg.Load);
            all.Add(Area_CountyCfg.Path, Area_CountyCfg.Load);
            all.Add(JobCfg.Path, JobCfg.Load);
            all.Add(DropItemCfg.Path, DropItemCfg.Load);
            all.Add(ConstellationCfg.Path, ConstellationCfg.Load);
            all.Add(RoleResCfg.Path, RoleResCfg.Load);
            all.Add(GiftCfg.Path, GiftCfg.Load);
            all.Add(HeadCfg.Path, HeadCfg.Load);
            all.Add(Robot2Cfg.Path, Robot2Cfg.Load);
            all.Add(BestScoreCfg.Path, BestScoreCfg.Load);
            all.Add(DropItemDetailCfg.Path, DropItemDetailCfg.Load);
            all.Add(WatermarkPosition.Path, WatermarkPosition.Load);
            all.Add(NewPlayerBootCfg.Path, NewPlayerBootCfg.Load);
            all.Add(BattleLevelCfg.Path, BattleLevelCfg.Load);
            all.Add(BoxStoreCfg.Path, BoxStoreCfg.Load);
            all.Add(SexHabbyCfg.Path, SexHabbyCfg.Load);
            all.Add(AffectiveStateCfg.Path, AffectiveStateCfg.Load);
            all.Add(CardAwardCfg.Path, CardAwardCfg.Load);
            all.Add(CharmLevelCfg.Path, CharmLevelCfg.Load);
            all.Add(Consts.Path, Consts.Load);
            return all;
        }
    }
}
