/*
 * Loads, saves and looks up environment-data descriptions kept as XML. FromFile reads a whole
 * manager with XmlSerializer and ToFile writes one back. FindInfo searches the loaded array by
 * code, and both SetInfoTo overloads use it to attach the matching description to EnvData items.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    /// <summary>
    /// 환경데이터 정보 관리
    /// </summary>
    [XmlRoot(ElementName = "EnvDataInfoManager", IsNullable = false)]
    public class EnvDataInfoManager
    {
        /// <summary>
        /// 환경데이터 정보 리스트
        /// </summary>
        [XmlArray("InfoList", IsNullable = false)]
        public EnvDataInfo[] EnvDataInfoList { get; set; }

        /// <summary>
        /// 파일에서 읽기
        /// </summary>
        /// <param name="xmlFilePath"></param>
        /// <returns></returns>
        public static EnvDataInfoManager FromFile(string xmlFilePath)
        {
            // Any failure, such as a missing file, malformed XML or an unexpected root element, is
            // caught and returned as null, so callers must check the result.
            try
            {
                EnvDataInfoManager info = null;

                using (StreamReader sr = new StreamReader(xmlFilePath))
                {
                    XmlSerializer s = new XmlSerializer(typeof(EnvDataInfoManager));

                    // The `as` cast yields null rather than throwing if the result is not an
                    // EnvDataInfoManager.
                    info = s.Deserialize(sr) as EnvDataInfoManager;
                }

                return info;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 파일로 저장
        /// </summary>
        /// <param name="xmlFilePath"></param>
        public void ToFile(string xmlFilePath)
        {
            // StreamWriter replaces any existing file, and unlike FromFile, exceptions here reach
            // the caller.
            using (StreamWriter sw = new StreamWriter(xmlFilePath))
            {
                XmlSerializer s = new XmlSerializer(typeof(EnvDataInfoManager));

                s.Serialize(sw, this);
            }
        }

        /// <summary>
        /// 정보 찾기
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public EnvDataInfo FindInfo(int code)
        {
            if (EnvDataInfoList == null)
            {
                return null;
            }

            // Returns the first entry whose Code matches, so later duplicates are ignored; no
            // match gives null.
            return EnvDataInfoList.Where(f => f.Code == code).FirstOrDefault();
        }

        /// <summary>
        /// 해당 정보 설정
        /// </summary>
        /// <param name="data"></param>
        public void SetInfoTo(EnvData data)
        {
            // DataInfo is overwritten even when no entry matches, leaving it null.
            data.DataInfo = FindInfo(data.Code);
        }

        /// <summary>
        /// 해당 정보 설정
        /// </summary>
        /// <param name="dataList"></param>
        public void SetInfoTo(IEnumerable<EnvData> dataList)
        {
            // Each item's DataInfo is replaced, and set to null when its code has no entry.
            foreach (var data in dataList)
            {
                data.DataInfo = FindInfo(data.Code);
            }
        }
    }
}
