using System;

namespace IxbeZo
{
    /// <summary>
    /// Carries the special register settings that SpecialSettingWindow hands back on OK.
    /// </summary>
    public class PassValuesEventArgs : EventArgs
    {
        private readonly ParamStructureDef.S_SpecialRegCfg m_sSpecialRegCfg;

        public PassValuesEventArgs(ParamStructureDef.S_SpecialRegCfg sSpecialRegCfg)
        {
            m_sSpecialRegCfg = sSpecialRegCfg;
        }

        public ParamStructureDef.S_SpecialRegCfg SpecialRegCfg
        {
            get { return m_sSpecialRegCfg; }
        }
    }
}
