/*
 * Gives a string property a drop-down of fixed time zone names in Region/City form instead of a
 * free text box. The framework asks this editor for a ComboBoxEdit control and a
 * RepositoryItemComboBox, then runs SetupRepositoryItem on that item. SetupRepositoryItem applies
 * the base string-editor settings first, then appends every name, and finally switches off typing.
 * The property receives the exact name string the user picks, and nothing here parses or checks
 * it. The list holds both current and older spellings of many zones, so one zone can be stored
 * under several different strings.
 */
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors.Repository;
using System;

namespace NorneVio.Module.Win.Editors.Memsource
{
    /// <summary>
    /// Registers the editor for string properties under the alias given here. The false flag keeps
    /// it from becoming the default editor for all strings, so a property uses it only when its
    /// model entry names this alias explicitly.
    /// </summary>
    [PropertyEditor(typeof(string), "MemsourceTimeZoneditor", false)]
    public class MemsourceTimeZoneditor : StringPropertyEditor
    {
        /// <summary>
        /// Passes the object type and model item straight to the base editor. Nothing is set up
        /// here because the list is built when the repository item is configured.
        /// </summary>
        public MemsourceTimeZoneditor(Type objectType, IModelMemberViewItem info)
            : base(objectType, info)
        {

        }

        /// <summary>
        /// Returns a plain ComboBoxEdit. The choices and the no-typing style are not set on this
        /// control but on the repository item prepared in SetupRepositoryItem, so this control type
        /// must stay compatible with RepositoryItemComboBox.
        /// </summary>
        protected override object CreateControlCore()
        {
            return new DevExpress.XtraEditors.ComboBoxEdit();
        }

        /// <summary>
        /// Supplies the item type that SetupRepositoryItem later casts. This repository item is
        /// also what in-place editors in list views use, so grids get the same list as detail
        /// forms.
        /// </summary>
        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemComboBox();
        }

        /// <summary>
        /// Fills the combo item with the fixed names in the order they are added. The drop-down
        /// therefore shows them grouped by region and in ordinal order within each region, from
        /// Africa/Abidjan first to Pacific/Yap last.
        /// </summary>
        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            // Runs first so that whatever the base string editor puts on the item is in place
            // before the list is added. It also means the TextEditStyle set at the end overrides
            // any style the base chose.
            base.SetupRepositoryItem(item);
            // The cast cannot fail while CreateRepositoryItem returns a RepositoryItemComboBox.
            // Changing that method to another item type would make this line throw
            // InvalidCastException.
            RepositoryItemComboBox riicb = (RepositoryItemComboBox)item;
            // Each string is both the text shown in the list and the value written to the
            // property, so what the user sees is exactly what gets stored.
            riicb.Items.Add("Africa/Abidjan");
            riicb.Items.Add("Africa/Accra");
            riicb.Items.Add("Africa/Addis_Ababa");
            riicb.Items.Add("Africa/Algiers");
            riicb.Items.Add("Africa/Asmara");
            // Asmera is an older spelling of the same zone as Asmara above. Both are kept, so
            // records may hold either string for one location.
            riicb.Items.Add("Africa/Asmera");
            riicb.Items.Add("Africa/Bamako");
            riicb.Items.Add("Africa/Bangui");
            riicb.Items.Add("Africa/Banjul");
            riicb.Items.Add("Africa/Bissau");
            riicb.Items.Add("Africa/Blantyre");
            riicb.Items.Add("Africa/Brazzaville");
            riicb.Items.Add("Africa/Bujumbura");
            riicb.Items.Add("Africa/Cairo");
            riicb.Items.Add("Africa/Casablanca");
            riicb.Items.Add("Africa/Ceuta");
            riicb.Items.Add("Africa/Conakry");
            riicb.Items.Add("Africa/Dakar");
            riicb.Items.Add("Africa/Dar_es_Salaam");
            riicb.Items.Add("Africa/Djibouti");
            riicb.Items.Add("Africa/Douala");
            riicb.Items.Add("Africa/El_Aaiun");
            riicb.Items.Add("Africa/Freetown");
            riicb.Items.Add("Africa/Gaborone");
            riicb.Items.Add("Africa/Harare");
            riicb.Items.Add("Africa/Johannesburg");
            riicb.Items.Add("Africa/Juba");
            riicb.Items.Add("Africa/Kampala");
            riicb.Items.Add("Africa/Khartoum");
            riicb.Items.Add("Africa/Kigali");
            riicb.Items.Add("Africa/Kinshasa");
            riicb.Items.Add("Africa/Lagos");
            riicb.Items.Add("Africa/Libreville");
            riicb.Items.Add("Africa/Lome");
            riicb.Items.Add("Africa/Luanda");
            riicb.Items.Add("Africa/Lubumbashi");
            riicb.Items.Add("Africa/Lusaka");
            riicb.Items.Add("Africa/Malabo");
            riicb.Items.Add("Africa/Maputo");
            riicb.Items.Add("Africa/Maseru");
            riicb.Items.Add("Africa/Mbabane");
            riicb.Items.Add("Africa/Mogadishu");
            riicb.Items.Add("Africa/Monrovia");
            riicb.Items.Add("Africa/Nairobi");
            riicb.Items.Add("Africa/Ndjamena");
            riicb.Items.Add("Africa/Niamey");
            riicb.Items.Add("Africa/Nouakchott");
            riicb.Items.Add("Africa/Ouagadougou");
            riicb.Items.Add("Africa/Porto-Novo");
            riicb.Items.Add("Africa/Sao_Tome");
            // Timbuktu is a legacy alias rather than a separate zone, and it is stored verbatim
            // like any other entry.
            riicb.Items.Add("Africa/Timbuktu");
            riicb.Items.Add("Africa/Tripoli");
            riicb.Items.Add("Africa/Tunis");
            riicb.Items.Add("Africa/Windhoek");
            // The America group mixes flat names with nested three-part names such as
            // America/Argentina/Buenos_Aires. The value is stored with all its slashes and is
            // never split, so code reading it must not assume exactly one slash.
            riicb.Items.Add("America/Adak");
            riicb.Items.Add("America/Anchorage");
            riicb.Items.Add("America/Anguilla");
            riicb.Items.Add("America/Antigua");
            riicb.Items.Add("America/Araguaina");
            riicb.Items.Add("America/Argentina/Buenos_Aires");
            riicb.Items.Add("America/Argentina/Catamarca");
            riicb.Items.Add("America/Argentina/ComodRivadavia");
            riicb.Items.Add("America/Argentina/Cordoba");
            riicb.Items.Add("America/Argentina/Jujuy");
            riicb.Items.Add("America/Argentina/La_Rioja");
            riicb.Items.Add("America/Argentina/Mendoza");
            riicb.Items.Add("America/Argentina/Rio_Gallegos");
            riicb.Items.Add("America/Argentina/Salta");
            riicb.Items.Add("America/Argentina/San_Juan");
            riicb.Items.Add("America/Argentina/San_Luis");
            riicb.Items.Add("America/Argentina/Tucuman");
            riicb.Items.Add("America/Argentina/Ushuaia");
            riicb.Items.Add("America/Aruba");
            riicb.Items.Add("America/Asuncion");
            riicb.Items.Add("America/Atikokan");
            // Atka is an older name for the same zone as America/Adak above, and either string may
            // end up stored.
            riicb.Items.Add("America/Atka");
            riicb.Items.Add("America/Bahia");
            riicb.Items.Add("America/Bahia_Banderas");
            riicb.Items.Add("America/Barbados");
            riicb.Items.Add("America/Belem");
            riicb.Items.Add("America/Belize");
            riicb.Items.Add("America/Blanc-Sablon");
            riicb.Items.Add("America/Boa_Vista");
            riicb.Items.Add("America/Bogota");
            riicb.Items.Add("America/Boise");
            // America/Buenos_Aires repeats America/Argentina/Buenos_Aires from the nested group
            // above under its older flat name. The same pattern recurs for Catamarca, Cordoba,
            // Jujuy and Mendoza further down.
            riicb.Items.Add("America/Buenos_Aires");
            riicb.Items.Add("America/Cambridge_Bay");
            riicb.Items.Add("America/Campo_Grande");
            riicb.Items.Add("America/Cancun");
            riicb.Items.Add("America/Caracas");
            riicb.Items.Add("America/Catamarca");
            riicb.Items.Add("America/Cayenne");
            riicb.Items.Add("America/Cayman");
            riicb.Items.Add("America/Chicago");
            riicb.Items.Add("America/Chihuahua");
            riicb.Items.Add("America/Coral_Harbour");
            riicb.Items.Add("America/Cordoba");
            riicb.Items.Add("America/Costa_Rica");
            riicb.Items.Add("America/Creston");
            riicb.Items.Add("America/Cuiaba");
            riicb.Items.Add("America/Curacao");
            riicb.Items.Add("America/Danmarkshavn");
            riicb.Items.Add("America/Dawson");
            riicb.Items.Add("America/Dawson_Creek");
            riicb.Items.Add("America/Denver");
            riicb.Items.Add("America/Detroit");
            riicb.Items.Add("America/Dominica");
            riicb.Items.Add("America/Edmonton");
            riicb.Items.Add("America/Eirunepe");
            riicb.Items.Add("America/El_Salvador");
            riicb.Items.Add("America/Ensenada");
            riicb.Items.Add("America/Fort_Nelson");
            // Fort_Wayne, like America/Indianapolis below, is an older name for
            // America/Indiana/Indianapolis, so three different strings in this list can stand for
            // one zone.
            riicb.Items.Add("America/Fort_Wayne");
            riicb.Items.Add("America/Fortaleza");
            riicb.Items.Add("America/Glace_Bay");
            // Godthab is the only Nuuk-area entry here. America/Nuuk is not in the list, so with
            // typing disabled it cannot be chosen.
            riicb.Items.Add("America/Godthab");
            riicb.Items.Add("America/Goose_Bay");
            riicb.Items.Add("America/Grand_Turk");
            riicb.Items.Add("America/Grenada");
            riicb.Items.Add("America/Guadeloupe");
            riicb.Items.Add("America/Guatemala");
            riicb.Items.Add("America/Guayaquil");
            riicb.Items.Add("America/Guyana");
            riicb.Items.Add("America/Halifax");
            riicb.Items.Add("America/Havana");
            riicb.Items.Add("America/Hermosillo");
            // Indiana, and later Kentucky and North_Dakota, are sub-regions with a second slash.
            // These entries sort before America/Indianapolis because, comparing character by
            // character after "Indiana", the slash (47) ranks below the letter p (112).
            riicb.Items.Add("America/Indiana/Indianapolis");
            riicb.Items.Add("America/Indiana/Knox");
            riicb.Items.Add("America/Indiana/Marengo");
            riicb.Items.Add("America/Indiana/Petersburg");
            riicb.Items.Add("America/Indiana/Tell_City");
            riicb.Items.Add("America/Indiana/Vevay");
            riicb.Items.Add("America/Indiana/Vincennes");
            riicb.Items.Add("America/Indiana/Winamac");
            riicb.Items.Add("America/Indianapolis");
            riicb.Items.Add("America/Inuvik");
            riicb.Items.Add("America/Iqaluit");
            riicb.Items.Add("America/Jamaica");
            riicb.Items.Add("America/Jujuy");
            riicb.Items.Add("America/Juneau");
            riicb.Items.Add("America/Kentucky/Louisville");
            riicb.Items.Add("America/Kentucky/Monticello");
            riicb.Items.Add("America/Knox_IN");
            riicb.Items.Add("America/Kralendijk");
            riicb.Items.Add("America/La_Paz");
            riicb.Items.Add("America/Lima");
            riicb.Items.Add("America/Los_Angeles");
            riicb.Items.Add("America/Louisville");
            riicb.Items.Add("America/Lower_Princes");
            riicb.Items.Add("America/Maceio");
            riicb.Items.Add("America/Managua");
            riicb.Items.Add("America/Manaus");
            riicb.Items.Add("America/Marigot");
            riicb.Items.Add("America/Martinique");
            riicb.Items.Add("America/Matamoros");
            riicb.Items.Add("America/Mazatlan");
            riicb.Items.Add("America/Mendoza");
            riicb.Items.Add("America/Menominee");
            riicb.Items.Add("America/Merida");
            riicb.Items.Add("America/Metlakatla");
            riicb.Items.Add("America/Mexico_City");
            riicb.Items.Add("America/Miquelon");
            riicb.Items.Add("America/Moncton");
            riicb.Items.Add("America/Monterrey");
            riicb.Items.Add("America/Montevideo");
            // America/Montreal and America/Toronto below refer to the same clock, yet each is
            // listed separately and stored as written.
            riicb.Items.Add("America/Montreal");
            riicb.Items.Add("America/Montserrat");
            riicb.Items.Add("America/Nassau");
            // These are IANA names, not the Windows IDs that TimeZoneInfo uses on .NET Framework.
            // Passing a stored value such as America/New_York to
            // TimeZoneInfo.FindSystemTimeZoneById would throw TimeZoneNotFoundException.
            riicb.Items.Add("America/New_York");
            riicb.Items.Add("America/Nipigon");
            riicb.Items.Add("America/Nome");
            riicb.Items.Add("America/Noronha");
            riicb.Items.Add("America/North_Dakota/Beulah");
            riicb.Items.Add("America/North_Dakota/Center");
            riicb.Items.Add("America/North_Dakota/New_Salem");
            riicb.Items.Add("America/Ojinaga");
            riicb.Items.Add("America/Panama");
            riicb.Items.Add("America/Pangnirtung");
            riicb.Items.Add("America/Paramaribo");
            riicb.Items.Add("America/Phoenix");
            riicb.Items.Add("America/Port-au-Prince");
            riicb.Items.Add("America/Port_of_Spain");
            riicb.Items.Add("America/Porto_Acre");
            riicb.Items.Add("America/Porto_Velho");
            riicb.Items.Add("America/Puerto_Rico");
            riicb.Items.Add("America/Punta_Arenas");
            riicb.Items.Add("America/Rainy_River");
            riicb.Items.Add("America/Rankin_Inlet");
            riicb.Items.Add("America/Recife");
            riicb.Items.Add("America/Regina");
            riicb.Items.Add("America/Resolute");
            riicb.Items.Add("America/Rio_Branco");
            riicb.Items.Add("America/Rosario");
            riicb.Items.Add("America/Santa_Isabel");
            riicb.Items.Add("America/Santarem");
            riicb.Items.Add("America/Santiago");
            riicb.Items.Add("America/Santo_Domingo");
            riicb.Items.Add("America/Sao_Paulo");
            riicb.Items.Add("America/Scoresbysund");
            riicb.Items.Add("America/Shiprock");
            riicb.Items.Add("America/Sitka");
            riicb.Items.Add("America/St_Barthelemy");
            riicb.Items.Add("America/St_Johns");
            riicb.Items.Add("America/St_Kitts");
            riicb.Items.Add("America/St_Lucia");
            riicb.Items.Add("America/St_Thomas");
            riicb.Items.Add("America/St_Vincent");
            riicb.Items.Add("America/Swift_Current");
            riicb.Items.Add("America/Tegucigalpa");
            riicb.Items.Add("America/Thule");
            riicb.Items.Add("America/Thunder_Bay");
            riicb.Items.Add("America/Tijuana");
            riicb.Items.Add("America/Toronto");
            riicb.Items.Add("America/Tortola");
            riicb.Items.Add("America/Vancouver");
            // America/Virgin shares a zone with America/St_Thomas above, and it is offered as its
            // own choice.
            riicb.Items.Add("America/Virgin");
            riicb.Items.Add("America/Whitehorse");
            riicb.Items.Add("America/Winnipeg");
            riicb.Items.Add("America/Yakutat");
            riicb.Items.Add("America/Yellowknife");
            // The Asia group repeats the pattern of older and newer spellings, for example
            // Calcutta and Kolkata, Saigon and Ho_Chi_Minh, and Rangoon and Yangon. Any code that
            // compares stored time zones must treat these as different strings even though they
            // mean the same place.
            riicb.Items.Add("Asia/Aden");
            riicb.Items.Add("Asia/Almaty");
            riicb.Items.Add("Asia/Amman");
            riicb.Items.Add("Asia/Anadyr");
            riicb.Items.Add("Asia/Aqtau");
            riicb.Items.Add("Asia/Aqtobe");
            // Ashgabat here and Ashkhabad on the next line are two spellings for one city. Alias
            // pairs that sort together sit side by side in the same way, such as Kathmandu and
            // Katmandu, and Macao and Macau.
            riicb.Items.Add("Asia/Ashgabat");
            riicb.Items.Add("Asia/Ashkhabad");
            riicb.Items.Add("Asia/Atyrau");
            riicb.Items.Add("Asia/Baghdad");
            riicb.Items.Add("Asia/Bahrain");
            riicb.Items.Add("Asia/Baku");
            riicb.Items.Add("Asia/Bangkok");
            riicb.Items.Add("Asia/Barnaul");
            riicb.Items.Add("Asia/Beirut");
            riicb.Items.Add("Asia/Bishkek");
            riicb.Items.Add("Asia/Brunei");
            // Calcutta here and Kolkata further down are both present, so grouping or filtering on
            // this property by exact text would split records for the same zone.
            riicb.Items.Add("Asia/Calcutta");
            riicb.Items.Add("Asia/Chita");
            riicb.Items.Add("Asia/Choibalsan");
            riicb.Items.Add("Asia/Chongqing");
            riicb.Items.Add("Asia/Chungking");
            riicb.Items.Add("Asia/Colombo");
            riicb.Items.Add("Asia/Dacca");
            riicb.Items.Add("Asia/Damascus");
            riicb.Items.Add("Asia/Dhaka");
            riicb.Items.Add("Asia/Dili");
            riicb.Items.Add("Asia/Dubai");
            riicb.Items.Add("Asia/Dushanbe");
            riicb.Items.Add("Asia/Famagusta");
            riicb.Items.Add("Asia/Gaza");
            riicb.Items.Add("Asia/Harbin");
            riicb.Items.Add("Asia/Hebron");
            riicb.Items.Add("Asia/Ho_Chi_Minh");
            riicb.Items.Add("Asia/Hong_Kong");
            riicb.Items.Add("Asia/Hovd");
            riicb.Items.Add("Asia/Irkutsk");
            // Asia/Istanbul appears here and Europe/Istanbul appears in the Europe group, so the
            // same city is offered under two regions.
            riicb.Items.Add("Asia/Istanbul");
            riicb.Items.Add("Asia/Jakarta");
            riicb.Items.Add("Asia/Jayapura");
            riicb.Items.Add("Asia/Jerusalem");
            riicb.Items.Add("Asia/Kabul");
            riicb.Items.Add("Asia/Kamchatka");
            riicb.Items.Add("Asia/Karachi");
            riicb.Items.Add("Asia/Kashgar");
            riicb.Items.Add("Asia/Kathmandu");
            riicb.Items.Add("Asia/Katmandu");
            riicb.Items.Add("Asia/Khandyga");
            riicb.Items.Add("Asia/Kolkata");
            riicb.Items.Add("Asia/Krasnoyarsk");
            riicb.Items.Add("Asia/Kuala_Lumpur");
            riicb.Items.Add("Asia/Kuching");
            riicb.Items.Add("Asia/Kuwait");
            riicb.Items.Add("Asia/Macao");
            riicb.Items.Add("Asia/Macau");
            riicb.Items.Add("Asia/Magadan");
            riicb.Items.Add("Asia/Makassar");
            riicb.Items.Add("Asia/Manila");
            riicb.Items.Add("Asia/Muscat");
            // Asia/Nicosia here and Europe/Nicosia in the Europe group name the same city under
            // two regions, the same situation as Istanbul.
            riicb.Items.Add("Asia/Nicosia");
            riicb.Items.Add("Asia/Novokuznetsk");
            riicb.Items.Add("Asia/Novosibirsk");
            riicb.Items.Add("Asia/Omsk");
            riicb.Items.Add("Asia/Oral");
            riicb.Items.Add("Asia/Phnom_Penh");
            riicb.Items.Add("Asia/Pontianak");
            riicb.Items.Add("Asia/Pyongyang");
            riicb.Items.Add("Asia/Qatar");
            riicb.Items.Add("Asia/Qyzylorda");
            riicb.Items.Add("Asia/Rangoon");
            riicb.Items.Add("Asia/Riyadh");
            riicb.Items.Add("Asia/Saigon");
            riicb.Items.Add("Asia/Sakhalin");
            riicb.Items.Add("Asia/Samarkand");
            riicb.Items.Add("Asia/Seoul");
            riicb.Items.Add("Asia/Shanghai");
            riicb.Items.Add("Asia/Singapore");
            riicb.Items.Add("Asia/Srednekolymsk");
            riicb.Items.Add("Asia/Taipei");
            riicb.Items.Add("Asia/Tashkent");
            riicb.Items.Add("Asia/Tbilisi");
            riicb.Items.Add("Asia/Tehran");
            // Asia/Tel_Aviv sits alongside Asia/Jerusalem. As with the other pairs, the editor
            // does not map one to the other.
            riicb.Items.Add("Asia/Tel_Aviv");
            riicb.Items.Add("Asia/Thimbu");
            riicb.Items.Add("Asia/Thimphu");
            riicb.Items.Add("Asia/Tokyo");
            riicb.Items.Add("Asia/Tomsk");
            riicb.Items.Add("Asia/Ujung_Pandang");
            // Ulaanbaatar and Ulan_Bator on the next line are two spellings of one zone.
            riicb.Items.Add("Asia/Ulaanbaatar");
            riicb.Items.Add("Asia/Ulan_Bator");
            riicb.Items.Add("Asia/Urumqi");
            riicb.Items.Add("Asia/Ust-Nera");
            riicb.Items.Add("Asia/Vientiane");
            riicb.Items.Add("Asia/Vladivostok");
            riicb.Items.Add("Asia/Yakutsk");
            riicb.Items.Add("Asia/Yangon");
            riicb.Items.Add("Asia/Yekaterinburg");
            riicb.Items.Add("Asia/Yerevan");
            // Atlantic holds island zones. Faeroe and Faroe are two spellings of one zone, and
            // both are offered.
            riicb.Items.Add("Atlantic/Azores");
            riicb.Items.Add("Atlantic/Bermuda");
            riicb.Items.Add("Atlantic/Canary");
            riicb.Items.Add("Atlantic/Cape_Verde");
            riicb.Items.Add("Atlantic/Faeroe");
            riicb.Items.Add("Atlantic/Faroe");
            riicb.Items.Add("Atlantic/Jan_Mayen");
            riicb.Items.Add("Atlantic/Madeira");
            riicb.Items.Add("Atlantic/Reykjavik");
            riicb.Items.Add("Atlantic/South_Georgia");
            riicb.Items.Add("Atlantic/St_Helena");
            riicb.Items.Add("Atlantic/Stanley");
            // Australia mixes city names with state-style names such as ACT, NSW, North, South,
            // West and Queensland. ACT, Canberra, NSW and Sydney all describe the same zone, yet
            // each is stored as its own text.
            riicb.Items.Add("Australia/ACT");
            riicb.Items.Add("Australia/Adelaide");
            riicb.Items.Add("Australia/Brisbane");
            riicb.Items.Add("Australia/Broken_Hill");
            riicb.Items.Add("Australia/Canberra");
            riicb.Items.Add("Australia/Currie");
            riicb.Items.Add("Australia/Darwin");
            riicb.Items.Add("Australia/Eucla");
            riicb.Items.Add("Australia/Hobart");
            // LHI and Lord_Howe below are the short and long names for one island zone.
            riicb.Items.Add("Australia/LHI");
            riicb.Items.Add("Australia/Lindeman");
            riicb.Items.Add("Australia/Lord_Howe");
            riicb.Items.Add("Australia/Melbourne");
            riicb.Items.Add("Australia/NSW");
            riicb.Items.Add("Australia/North");
            riicb.Items.Add("Australia/Perth");
            riicb.Items.Add("Australia/Queensland");
            riicb.Items.Add("Australia/South");
            riicb.Items.Add("Australia/Sydney");
            riicb.Items.Add("Australia/Tasmania");
            riicb.Items.Add("Australia/Victoria");
            riicb.Items.Add("Australia/West");
            riicb.Items.Add("Australia/Yancowinna");
            // Europe lists capitals and regional zones, plus entries such as Europe/Belfast and
            // Europe/Guernsey that share London's clock. Nothing here collapses them to one value.
            riicb.Items.Add("Europe/Amsterdam");
            riicb.Items.Add("Europe/Andorra");
            riicb.Items.Add("Europe/Astrakhan");
            riicb.Items.Add("Europe/Athens");
            riicb.Items.Add("Europe/Belfast");
            riicb.Items.Add("Europe/Belgrade");
            riicb.Items.Add("Europe/Berlin");
            riicb.Items.Add("Europe/Bratislava");
            riicb.Items.Add("Europe/Brussels");
            riicb.Items.Add("Europe/Bucharest");
            riicb.Items.Add("Europe/Budapest");
            riicb.Items.Add("Europe/Busingen");
            riicb.Items.Add("Europe/Chisinau");
            riicb.Items.Add("Europe/Copenhagen");
            riicb.Items.Add("Europe/Dublin");
            riicb.Items.Add("Europe/Gibraltar");
            riicb.Items.Add("Europe/Guernsey");
            riicb.Items.Add("Europe/Helsinki");
            riicb.Items.Add("Europe/Isle_of_Man");
            riicb.Items.Add("Europe/Istanbul");
            riicb.Items.Add("Europe/Jersey");
            riicb.Items.Add("Europe/Kaliningrad");
            riicb.Items.Add("Europe/Kiev");
            riicb.Items.Add("Europe/Kirov");
            riicb.Items.Add("Europe/Lisbon");
            riicb.Items.Add("Europe/Ljubljana");
            riicb.Items.Add("Europe/London");
            riicb.Items.Add("Europe/Luxembourg");
            riicb.Items.Add("Europe/Madrid");
            riicb.Items.Add("Europe/Malta");
            riicb.Items.Add("Europe/Mariehamn");
            riicb.Items.Add("Europe/Minsk");
            riicb.Items.Add("Europe/Monaco");
            riicb.Items.Add("Europe/Moscow");
            riicb.Items.Add("Europe/Nicosia");
            riicb.Items.Add("Europe/Oslo");
            riicb.Items.Add("Europe/Paris");
            riicb.Items.Add("Europe/Podgorica");
            riicb.Items.Add("Europe/Prague");
            riicb.Items.Add("Europe/Riga");
            riicb.Items.Add("Europe/Rome");
            riicb.Items.Add("Europe/Samara");
            riicb.Items.Add("Europe/San_Marino");
            riicb.Items.Add("Europe/Sarajevo");
            riicb.Items.Add("Europe/Saratov");
            riicb.Items.Add("Europe/Simferopol");
            riicb.Items.Add("Europe/Skopje");
            riicb.Items.Add("Europe/Sofia");
            riicb.Items.Add("Europe/Stockholm");
            riicb.Items.Add("Europe/Tallinn");
            riicb.Items.Add("Europe/Tirane");
            // Europe/Tiraspol is an older alias tied to Europe/Chisinau above and is kept as a
            // separate choice.
            riicb.Items.Add("Europe/Tiraspol");
            riicb.Items.Add("Europe/Ulyanovsk");
            riicb.Items.Add("Europe/Uzhgorod");
            riicb.Items.Add("Europe/Vaduz");
            riicb.Items.Add("Europe/Vatican");
            riicb.Items.Add("Europe/Vienna");
            riicb.Items.Add("Europe/Vilnius");
            riicb.Items.Add("Europe/Volgograd");
            riicb.Items.Add("Europe/Warsaw");
            riicb.Items.Add("Europe/Zagreb");
            riicb.Items.Add("Europe/Zaporozhye");
            riicb.Items.Add("Europe/Zurich");
            // The region prefix is Indian, not India. The subcontinent's zones are the
            // Asia/Calcutta and Asia/Kolkata entries.
            riicb.Items.Add("Indian/Antananarivo");
            riicb.Items.Add("Indian/Chagos");
            riicb.Items.Add("Indian/Christmas");
            riicb.Items.Add("Indian/Cocos");
            riicb.Items.Add("Indian/Comoro");
            riicb.Items.Add("Indian/Kerguelen");
            riicb.Items.Add("Indian/Mahe");
            riicb.Items.Add("Indian/Maldives");
            riicb.Items.Add("Indian/Mauritius");
            riicb.Items.Add("Indian/Mayotte");
            riicb.Items.Add("Indian/Reunion");
            // Pacific repeats the alias pattern: Chuuk and Truk, Pohnpei and Ponape, and Pago_Pago
            // and Samoa each name the same zone.
            riicb.Items.Add("Pacific/Apia");
            riicb.Items.Add("Pacific/Auckland");
            riicb.Items.Add("Pacific/Bougainville");
            riicb.Items.Add("Pacific/Chatham");
            riicb.Items.Add("Pacific/Chuuk");
            riicb.Items.Add("Pacific/Easter");
            riicb.Items.Add("Pacific/Efate");
            riicb.Items.Add("Pacific/Enderbury");
            riicb.Items.Add("Pacific/Fakaofo");
            riicb.Items.Add("Pacific/Fiji");
            riicb.Items.Add("Pacific/Funafuti");
            riicb.Items.Add("Pacific/Galapagos");
            riicb.Items.Add("Pacific/Gambier");
            riicb.Items.Add("Pacific/Guadalcanal");
            riicb.Items.Add("Pacific/Guam");
            // Honolulu and Johnston on the next line share one zone, and the editor offers both.
            riicb.Items.Add("Pacific/Honolulu");
            riicb.Items.Add("Pacific/Johnston");
            riicb.Items.Add("Pacific/Kiritimati");
            riicb.Items.Add("Pacific/Kosrae");
            riicb.Items.Add("Pacific/Kwajalein");
            riicb.Items.Add("Pacific/Majuro");
            riicb.Items.Add("Pacific/Marquesas");
            riicb.Items.Add("Pacific/Midway");
            riicb.Items.Add("Pacific/Nauru");
            riicb.Items.Add("Pacific/Niue");
            riicb.Items.Add("Pacific/Norfolk");
            riicb.Items.Add("Pacific/Noumea");
            riicb.Items.Add("Pacific/Pago_Pago");
            riicb.Items.Add("Pacific/Palau");
            riicb.Items.Add("Pacific/Pitcairn");
            riicb.Items.Add("Pacific/Pohnpei");
            riicb.Items.Add("Pacific/Ponape");
            riicb.Items.Add("Pacific/Port_Moresby");
            riicb.Items.Add("Pacific/Rarotonga");
            riicb.Items.Add("Pacific/Saipan");
            riicb.Items.Add("Pacific/Samoa");
            riicb.Items.Add("Pacific/Tahiti");
            riicb.Items.Add("Pacific/Tarawa");
            riicb.Items.Add("Pacific/Tongatapu");
            riicb.Items.Add("Pacific/Truk");
            riicb.Items.Add("Pacific/Wake");
            riicb.Items.Add("Pacific/Wallis");
            // Pacific/Yap is the last name. The list has no Antarctica, Arctic or Etc entries and
            // no plain UTC or GMT item, so a property needing UTC cannot get it from this editor.
            riicb.Items.Add("Pacific/Yap");

            // HideTextEditor turns the edit box into a drop-down button with typing disabled, so
            // the user can only choose one of the names above. It is set after the items and after
            // the base call, so nothing later in this method resets it.
            riicb.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

        }

    }
}
