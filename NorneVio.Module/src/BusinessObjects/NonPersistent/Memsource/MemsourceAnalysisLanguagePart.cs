/*
 * Holds one source/target language pair of a word-count analysis as deserialized with
 * Newtonsoft.Json, whose lowercase property names are matched against the JSON fields. The raw and
 * discounted figures and the related jobs are kept but hidden. The only computed value shown is
 * the total word count.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using Newtonsoft.Json;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDisplayName("Analysis language")]
    public class MemsourceAnalysisLanguagePart
    {
        [Browsable(false), Key]
        public string id { get; set; }
        [XafDisplayName("Source language")]
        public string sourceLang { get; set; }
        [XafDisplayName("Target language")]
        public string targetLang { get; set; }

        [Browsable(false)]
        public MemsourceAnalysisData data { get; set; }
        [Browsable(false)]
        public MemsourceAnalysisData discountedData { get; set; }

        [Browsable(false)]
        public List<MemsourceJob> jobs { get; set; }
        [XafDisplayName("Total words")]
        public int totalVolume 
        { 
            // Rounds data.all.words half away from zero, so 1234.5 becomes 1235 and 1234.4 becomes
            // 1234. A missing data or all object gives 0.
            get 
            {
                if (data?.all == null) 
                { 
                    return 0; 
                } 
                return (int)System.Math.Round(data.all.words, 0, System.MidpointRounding.AwayFromZero); 
            } 
        }

        public MemsourceAnalysisLanguagePart()
        {

        }
    }
}
