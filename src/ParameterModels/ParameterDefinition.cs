/*
 * Holds the descriptive data of one parameter (caption, unit, numeric minimum and maximum, and
 * data type) behind paired get and set methods. The constructor sets the caption from a localized
 * lookup. Every other field keeps its default until its setter is called, and each setter stores
 * its value unchanged.
 */
#region Using directives

using Vallario.ServiceTool.Plugin;
using Vallario.ServiceTool.Plugin.CBCU;
using Vallario.ServiceTool.Plugin.CBCU.Download;

#endregion

namespace ParameterModels
{
    #region Class
    internal class ParameterDefinition
    {
        private string caption;
        private string unit;
        /// <summary>
        /// Minimum and maximum are independent doubles, and nothing here checks that minimum stays
        /// at or below maximum.
        /// </summary>
        private double minimum;
        private double maximum;
        private ParameterTypeEnum dataType;

        #region Constructor
        internal ParameterDefinition()
        {
            // SetCaption can later replace this initial caption.
            this.SetCaption(Localizer.Find(StringDecoder.DecodeBase64Unicode("")));
        }
        #endregion
        #region Accessors
        public string GetCaption()
        {
            return this.caption;
        }

        public void SetCaption(string value)
        {
            this.caption = value;
        }

        public string GetUnit()
        {
            return this.unit;
        }

        public void SetUnit(string value)
        {
            this.unit = value;
        }

        public double GetMinimum()
        {
            return this.minimum;
        }

        public void SetMinimum(double value)
        {
            this.minimum = value;
        }

        public double GetMaximum()
        {
            return this.maximum;
        }

        public void SetMaximum(double value)
        {
            this.maximum = value;
        }

        public ParameterTypeEnum GetDataType()
        {
            return this.dataType;
        }

        public void SetDataType(ParameterTypeEnum value)
        {
            this.dataType = value;
        }
        #endregion
    }
    #endregion
}
