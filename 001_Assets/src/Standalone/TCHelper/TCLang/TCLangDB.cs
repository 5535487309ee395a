/*
 * Keeps a fixed table of UI strings, each with texts for several language codes, and answers
 * lookups against one current language held in static state. The static constructor fills db, sets
 * the current language from a saved preference or the device language, and then indexes db by key
 * into _Data; the order matters because Text reads _Data. Text resolves a key in two stages:
 * unknown keys fall back to the first row of db, and a missing language falls back to English.
 * ChangeLang saves a new code, re-reads it through the same routine and then notifies other
 * components. Image and GlobalImage load sprites from per-language Resources folders and fall back
 * to English folders.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every member is static, so all callers share one current language and one table. The static
/// constructor runs once, before the first member is used. Calling Text, Image, GlobalImage or
/// GetCurrentLang for the first time therefore also builds the whole table and resolves the
/// language. If that constructor throws, every later use of the class fails.
/// </summary>
public static class TCLangDB
{
    /// <summary>
    /// One row of the table: a lookup identifier and its translations. Rows are built only in the
    /// static constructor's list initialiser. _Data is indexed once from db, so changing key on an
    /// existing row afterwards would leave _Data filed under the old key.
    /// </summary>
    public class LangEntry
    {
        /// <summary>
        /// Matched exactly and case-sensitively, because _Data is built with the default string
        /// comparer. 'Sound' and 'sound' are different keys. Some keys contain spaces or dots, such
        /// as 'master mode' or 'loading..', and callers must pass them to Text character for
        /// character.
        /// </summary>
        public string key;
        /// <summary>
        /// Maps a language code to display text; the rows use 'th', 'en' and 'mm' as codes. Texts
        /// may carry '\n' line breaks, Unity rich-text color tags and {0}/{1} placeholders, and
        /// Text returns all of these untouched. For example, a caller that passes the English
        /// 'level' text 'Stage {0}' to string.Format with 3 gets 'Stage 3'.
        /// </summary>
        public Dictionary<string, string> value;
    }
    /// <summary>
    /// Key index over db, assigned once at the end of the static constructor. readonly fixes the
    /// dictionary reference but not its contents. Every call to Text reads from it, so it must
    /// exist before any lookup runs.
    /// </summary>
    public static readonly Dictionary<string, LangEntry> _Data;
    /// <summary>
    /// Language code that Text, Image, GlobalImage and GetCurrentLang all read; only UpdateLang
    /// writes it. It holds either the saved preference as stored or a shortened, lowercased device
    /// language. Nothing checks it against the codes the rows contain, so an unsupported code makes
    /// every text lookup fall through to English.
    /// </summary>
    private static string _CurrentLang;
    /// <summary>
    /// The full table in declaration order. Order matters only at index 0, because Text uses db[0]
    /// for any unknown key, so the 'default' row has to stay first. Keys must be unique:
    /// ToDictionary throws ArgumentException on a repeated key, which would abort the static
    /// constructor.
    /// </summary>
    public static readonly List<LangEntry> db;

	/// <summary>
	/// Three steps in a fixed order: build db, resolve the current language, then index db into
	/// _Data. UpdateLang touches only PlayerPrefs and _CurrentLang, so it can safely run before
	/// _Data exists. Text needs _Data, so nothing in this constructor may call Text or anything
	/// that calls it.
	/// </summary>
	static TCLangDB(){
		
		// The first row supplies the '-' texts shown for unknown keys. Not every row has all three
		// codes. 'edithelp1' lists only 'en', so Text returns its English text to every language.
		// A row that does list a code returns that value as stored, whatever its content, because
		// Text falls back only when the code itself is missing from the row.
		db = new List<LangEntry>() { new LangEntry () {key = "default",
				value = new Dictionary<string, string>{
					{"th", "-"},{"en", "-"},{"mm", "-"}} }
			,new LangEntry () {key = "language",
				value = new Dictionary<string, string>{
					{"th", "ไทย"},{"en", "English"},{"mm", "ျမန္မာ"}} }
			,new LangEntry () {key = "version",
				value = new Dictionary<string, string>{
					{"th", "th"},{"en", "en"},{"mm", "mm"}} }
			,new LangEntry () {key = "player",
				value = new Dictionary<string, string>{
					{"th", "ผู้เล่น"},{"en", "Player"}, {"mm", "\uF041\uF043\uF031"}} }
			,new LangEntry () {key = "player1",
				value = new Dictionary<string, string>{
					{"th", "ผู้เล่น 1"},{"en", "player 1"}, {"mm", "\uF041\uF031\uF043\uF039"}} }
			,new LangEntry () {key = "player2",
				value = new Dictionary<string, string>{
					{"th", "ผู้เล่น 2"},{"en", "player 2"}, {"mm", "\uF041\uF031\uF043\uF038"}} }
			,new LangEntry () {key = "loading",
				value = new Dictionary<string, string>{
					{"th", "กำลังโหลด"},{"en", "Loading"}, {"mm", "Loading"}} }
			,new LangEntry () {key = "loading.",
				value = new Dictionary<string, string>{
					{"th", "กำลังโหลด."},{"en", "Loading."}, {"mm", "Loading."}} }
			,new LangEntry () {key = "loading..",
				value = new Dictionary<string, string>{
					{"th", "กำลังโหลด.."},{"en", "Loading.."}, {"mm", "Loading.."}} }
			,new LangEntry () {key = "loading...",
				value = new Dictionary<string, string>{
					{"th", "กำลังโหลด..."},{"en", "Loading..."}, {"mm", "Loading..."}} }
			,new LangEntry () {key = "switch_turn_header",
                value = new Dictionary<string, string>{
					{"th", "สลับตาเริ่มเกม"},{"en", "Switching first move"}, {"mm", "\uF076\uF05E\uF05C\uF037\uF060\uF05C\uF048\uF05C\uF06A\uF05D\uF075\uF06F"}} }
			,new LangEntry () {key = "switch_turn_content",
				value = new Dictionary<string, string>{
                    {"th", "เมื่อเริ่มเกม หมากดำจะได้เดินก่อน\nแต่เมื่อเริ่มกระดานใหม่จะต้อง สลับตาให้\nหมากขาวเดินก่อน เพื่อความเท่าเทียมกัน"},{"en", "Black piece will have a first move.\nBut when the new game begins,\nWhite will move first for a fair chance."}, {"mm", "\uF076\uF05E\uF05C\uF037\uF060\uF05C\uF048\uF05C\uF02E\uF02C\uF020\uF062\uF06A\uF05D\uF075\uF06C\uF033\uF020\uF03A\uF040\uF035\uF04A\uF075\uF06A\uF05D\uF076\uF067\uF027\uF075\uF060\uF020\uF070\uF045\uF06F\uF020\uF057\uF05E\u3000\uF030\uF035\uF053\uF04E\uF05D\uF075\uF046\uF04E\uF078\uF06A"}} }
			,new LangEntry () {key = "draw",
				value = new Dictionary<string, string>{
					{"th", "เสมอกัน"},{"en", "Draw"}, {"mm", "သေရက်ပါတယ္"}} }
			,new LangEntry () {key = "win",
				value = new Dictionary<string, string>{
					{"th", "คุณชนะ"},{"en", "You win"}, {"mm", "သင္ႏိုင္ပါတယ္"}} }
			,new LangEntry () {key = "lose",
				value = new Dictionary<string, string>{
					{"th", "คุณแพ้"},{"en", "You lose"}, {"mm", "သင္ရွံုးပါတယ္"}} }
			,new LangEntry () {key = "white_win",
				value = new Dictionary<string, string>{
					{"th", "ฝาหงายชนะ"},{"en", "White win"}, {"mm", "အျဖဴႏိုင္ပါတယ္"}} }
			,new LangEntry () {key = "black_win",
				value = new Dictionary<string, string>{
					{"th", "ฝาคว่ำชนะ"},{"en", "Black win"}, {"mm", "အမဲႏိုင္ပါတယ္"}} }
            ,new LangEntry () {key = "5star",
				value = new Dictionary<string, string>{
                    {"th", "ห้าดาวจากคุณ จะเป็นกำลังใจ\nให้พวกเราพัฒนาเกมที่ดีต่อไป"},{"en", "Five stars from you,\nare our spirit to continue developing good games."}, {"mm", "\uF040\uF02C\uF05C\uF05E\uF05C\uF037\uF02C\uF05B\uF05C\uF037\uF060\uF020\uF061\uF045\uF027\uF043\uF05C\uF05E\uF05B\uF075\uF066\uF06F\uF020\uF061\uF067\uF066\uF06D\uF040\uF069\uF04A\uF05C\uF078\uF06A\uF020\uF048\uF035\uF053\u0020\u0020\uF06B\uF040\uF060\uF037\uF069\uF05C\uF06A\uF075\uF06B\uF040\uF069\u0020\u0020\uF059\uF05C\uF06B\uF075\uF063\uF05C\uF054\uF05E\uF045\uF05C\uF078\uF06A"}} }
			,new LangEntry () {key = "ask_invite_friends",
				value = new Dictionary<string, string>{
                    {"th", "คุณต้องการชวน\nเพื่อนเพื่อรับ\nแสตมป์ฟรีหรือไม่?"},{"en", "Do you wish to invite friends for free stamps?"}, {"mm", "\uF061\uF040\uF039\uF04A\uF076\uF067\uF027\uF075\uF060\uF020\uF03A\uF040\uF036\uF037\uF060\uF067\uF027\uF037\uF063\uF066\uF02C\uF075\uF04E\uF04A\u0020\u0020\uF048\uF037\uF066\uF04A\uF059\uF027\u0020\u0020\uF070\uF041\uF053\uF06A\uF064\uF075\uF034\uF067\uF02A\uF064\uF041\uF064\uF041\uF051\uF04B\uF078\uF06F"}} }
			,new LangEntry () {key = "select_all",
				value = new Dictionary<string, string>{
					{"th", "เลือกทั้งหมด"},{"en", "Select all"}, {"mm", "အားလံုးကိုေရြးပါမယ္"}} }
			,new LangEntry () {key = "internet_connection",
				value = new Dictionary<string, string>{
					{"th", "กรุณาตรวจสอบการ\nเชื่อมต่อ\nของอินเตอร์เน็ต"},{"en", "Please check\nyour internet connection"}, {"mm", "ေက်းဇူးျပဳ၍အင္တာနက္လိုင္းကို ျပန္လည္စစ္ေဆးေပးပါ"}} }
			,new LangEntry () {key = "receive",
				value = new Dictionary<string, string>{
					{"th", "คุณได้รับ"},{"en", "You receive"}, {"mm", "သင္ရရွိပါတယ္"}} }
			,new LangEntry () {key = "receive_stamp",
				value = new Dictionary<string, string>{
					{"th", "รับ"},{"en", "get"}, {"mm", "ရရွိပါတယ္"}} }
            ,new LangEntry () {key = "already_receive",
				value = new Dictionary<string, string>{
					{"th", "เคยรับรางวัลแล้ว"},{"en", "prize received!"}, {"mm", "ဆု ရရွိပါတယ္"}} }
			,new LangEntry () {key = "mak_name",
				value = new Dictionary<string, string>{
					{"th", "หมากเด็กน้อย"},{"en", "Baby mak"}, {"mm", "က်ားေသး"}} }
			,new LangEntry () {key = "tactic_mode",
				value = new Dictionary<string, string>{
					{"th", "หมากกล "},{"en", "Stage "}, {"mm", "\uF076\uF043\uF027\u0020"}} }
            ,new LangEntry () {key = "level",
				value = new Dictionary<string, string>{
					{"th", "ด่าน {0}"},{"en", "Stage {0}"}, {"mm", "\uF076\uF043\uF027 {0}"}} }
			,new LangEntry () {key = "reward",
				value = new Dictionary<string, string>{
					{"th", "รางวัล:"},{"en", "Prize:"}, {"mm", "ဆု"}} }
			,new LangEntry () {key = "free_help",
				value = new Dictionary<string, string>{
					{"th", "<color=#FF0000FF> ฟรี {0} </color>"},{"en", "<color=#FF0000FF> Free {0} </color>"}, {"mm", "<color=#FF0000FF> အလကား {0} </color>"}} }
			,new LangEntry () {key = "complete_level",
				value = new Dictionary<string, string>{
					{"th", "ผ่านด่าน"},{"en", "Stage completed!"}, {"mm", "\uF048\uF040\uF078\uF06A\uF064\uF075\uF05E\uF078\uF025\uF06F"}} }
			,new LangEntry () {key = "incomplete_level",
				value = new Dictionary<string, string>{
					{"th", "ไม่ผ่านด่าน"},{"en", "Stage failed!"}, {"mm", "\uF034\uF043\uF06F\uF078\uF02E\uF075\uF043\uF06F\uF078\uF031\uF075\uF066\uF060"}} }
            ,new LangEntry () {key = "tactic_win",
				value = new Dictionary<string, string>{
                    {"th", "ต้อง<color=#FFFF00FF>ชนะ</color>"},{"en", "Must <color=#FFFF00FF>Win</color>"}, {"mm", "ႏိုင္ကိုႏိုင္ရမယ္"}} }
			,new LangEntry () {key = "tactic_draw",
				value = new Dictionary<string, string>{
                    {"th", "<color=#FFFF00FF>เสมอ</color>ก็พอนะ"},{"en", "Just <color=#FFFF00FF>Tie</color>"}, {"mm", "\uF064\uF075\uF063\uF05C\uF040\uF05C\uF067\uF04E\uF070\uF059\uF05C\uF05E\uF05C"}} }
			,new LangEntry () {key = "stamp",
                value = new Dictionary<string, string>{
					{"th", "{0} แสตมป์"},{"en", "{0} Stamp"}, {"mm", "{0} တံဆိပ္ေခါင္း"}} }
			,new LangEntry () {key = "stamp2",
				value = new Dictionary<string, string>{
					{"th", "แสตมป์"},{"en", "Stamp"}, {"mm", "တံဆိပ္ေခါင္း"}} }
			,new LangEntry () {key = "can_unlock",
				value = new Dictionary<string, string>{
					{"th", "ด่านนี้ยังไม่ได้ปลดล็อก\nปลดล็อกหรือไม่?"},{"en", "This stage is locked.\nWish to unlock?"}, {"mm", "\uF048\uF040\uF076\uF043\uF027\uF039\uF066\uF054\u0020\uF07F\uF071\uF02C\u1060n\uF03A\uF040\uF036\u0020\uF02C\uF03A\uF040\uF036\u0020\uF037\uF04E\uF037\uF060\uF034\uF066\uF05C\uF04A\uF078\uF06A"}} }
			,new LangEntry () {key = "cannot_unlock",
				value = new Dictionary<string, string>{
					{"th", "ไม่สามารถปลดล็อกได้\nปลดล็อกด่านก่อนหน้า"},{"en", "Please unlock\nprevious stage"}, {"mm", "\uF034\uF057\uF05C\uF050\uF040\uF034\uF066\uF06F\uF05C\uF059\u0020\uF07F\uF071\uF07F\uF071\uF02E\uF07F\uF071\uF076\uF043\uF027\uF05C\uF05D\uF065\uF06F\uF054"}} }
            ,new LangEntry () {key = "baby",
                value = new Dictionary<string, string>{
					{"th", "เด็กน้อย"},{"en", "Baby"}, {"mm", "\uF064\uF067\uF05D\uF074"}} }
            ,new LangEntry () {key = "boy",
                value = new Dictionary<string, string>{
                    {"th", "รุ่นน้อง"},{"en", "Boy"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF061\uF05D\uF06E\uF062\uF05C\uF060\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "maynie",
				value = new Dictionary<string, string>{
                    {"th", "เมย์นี่"},{"en", "Maynie"}, {"mm", "\uF067\uF02C\uF06F"}} }
			,new LangEntry () {key = "suchart",
				value = new Dictionary<string, string>{
					{"th", "สุชาติ"},{"en", "Suchart"}, {"mm", "\uF033\uF06F\uF060\uF076\uF06F\uF064"}} }
			,new LangEntry () {key = "old_master",
				value = new Dictionary<string, string>{
					{"th", "อาจารย์ปู่"},{"en", "Grand master"}, {"mm", "\uF036\uF063\uF066\uF05C\uF070\uF02C\uF062\uF06A\uF060\uF078\uF06B\uF040\uF069\uF04A"}} }
			,new LangEntry () {key = "xian",
				value = new Dictionary<string, string>{
					{"th", "เซียนเฒ่า"},{"en", "Guru"}, {"mm", "\uF033\uF06A\uF070\u0020\uF060\uF06D\uF075\uF064\uF05C\uF063\uF06A\uF077"}} }
			,new LangEntry () {key = "noon",
				value = new Dictionary<string, string>{
					{"th", "นุ่น"},{"en", "Noon"}, {"mm", "\uF062\uF07F\uF07F\uF07F\uF07F\uF07F\uF07F\uF07F\uF07F\uF07F\uF07F\uF07F\uF071\uF062\uF07F\uF07F\uF07F\uF07F\uF07F\uF07F\uF07F\uF071\uF071\uF071"}} }
			,new LangEntry () {key = "jeab",
				value = new Dictionary<string, string>{
					{"th", "เจี๊ยบ"},{"en", "Jeab"}, {"mm", "Jeab"}} }
			,new LangEntry () {key = "toey",
				value = new Dictionary<string, string>{
					{"th", "เต้ย"},{"en", "Toey"}, {"mm", "Toey"}} }
			,new LangEntry () {key = "ja_pichit",
				value = new Dictionary<string, string>{
					{"th", "จ่าพิชิต"},{"en", "Ja Pichit"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF035\uF053\uF078\uF06A"}} }
			,new LangEntry () {key = "baby_draw",
				value = new Dictionary<string, string>{
					{"th", "พี่โกงอะ ทำไมเสมอเนี่ย"},{"en", "Are you cheating? Why a tie?"}, {"mm", "\uF07F\uF071\uF070\uF06A\uF062\uF059\uF02E\uF020\u1060n\n\uF07F\uF071\uF061\uF05C\uF06F\uF05C\uF040\uF078\uF06A\uF06D\uF067\uF050\uF041\u1040n\uF064\uF075\uF05D\uF040\uF04E\uF070\uF038\uF06A\uF078\uF06A"}} }
			,new LangEntry () {key = "baby_win",
				value = new Dictionary<string, string>{
					{"th", "แว้.. แว้ แพ้เด็กว้าย"},{"en", "Woh..Woh losing to a child?"}, {"mm", "\uF058\uF041\uF050\uF06A\uF078\uF067\uF06A\uF080\uF058\uF041\uF050\uF06A\uF064\uF075\uF04E\uF070\uF062\uF05C\uF037\uF05E\uF061\uF05E\uF040\uF027\uF078\uF06A"}} }
			,new LangEntry () {key = "baby_lose",
				value = new Dictionary<string, string>{
					{"th", "แม่จ๋า พี่เค้าโกงหนู แงๆ"},{"en", "Mom, he's cheating me."}, {"mm", "\uF078\uF057\uF059\uF02E\uF020\uF054\uF05C\uF067\uF078\uF027\uF078\uF02E\uF07F\uF071\uF070\uF06A\u1040n\uF054\uF05C\uF067\uF070\uF03A\uF040\uF062\uF05C\uF070\uF05E\uF070\uF05C\uF040\uF064"}} }
			,new LangEntry () {key = "baby_bored",
				value = new Dictionary<string, string>{
					{"th", "รอนานแล้วนะ เดินซะทีจิ"},{"en", "I'm waiting for a long time, please move!"}, {"mm", "\uF058\uF076\uF067\uF076\uF04E\uF070\uF076\uF061\uF061\uF06D\uF078\uF06A\u1060o\n\uF02C\uF057\uF05E\u1040n\uF078\uF027\uF038\uF065\uF078\uF06A\uF036\uF041\uF038\uF05B\uF033\uF02C\uF072\uF075"}} }
            ,new LangEntry () {key = "baby_happy",
				value = new Dictionary<string, string>{
                    {"th", "ยอมแพ้ซะเถอะน่าา"},{"en", "resign now please"}, {"mm", "\uF059\uF060\uF038\uF037\uF063\uF040\uF03A\uF038\uF05C\uF050\uF040\uF077\uF048\uF05C\uF059\uF062\uF05C\uF070\uF041\uF078\uF06A"}} }
			,new LangEntry () {key = "baby_angry",
				value = new Dictionary<string, string>{
					{"th", "หึยย เดินใหม่เดี๋ยวนี้เลยนะ!!"},{"en", "Hmm, please move again!!"}, {"mm", "\uF025\uF040\uF02C\uF076\uF060\uF076\uF02C\uF057\uF06F\u1060n\uF02C\uF062\uF059\uF053\uF030\uF054\uF042\uF078\uF06A"}} }
			,new LangEntry () {key = "baby_fear",
				value = new Dictionary<string, string>{
					{"th", "ไม่เอาๆ อย่าเดินตัวนั้นจิ"},{"en", "No, please don't move that."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF070\uF06A\uF059\uF075\uF070\uF063\uF075\uF03A\uF078\uF07F\uF071\uF07F\uF071\uF076\uF076\uF067\uF027\uF048\uF040\uF059\uF02C\u1060n\uF02C\uF040\uF04A\uF078\uF059\uF037"}} }
			,new LangEntry () {key = "baby_shock",
				value = new Dictionary<string, string>{
					{"th", "หึยย เดินใหม่เดี๋ยวนี้เลยนะ!!"},{"en", "Hmm, please move again!!"}, {"mm", "\uF025\uF040\uF02C\uF076\uF060\uF076\uF02C\uF057\uF06F\u1060n\uF02C\uF062\uF059\uF053\uF030\uF054\uF042\uF078\uF06A"}} }
			,new LangEntry () {key = "baby_taunt_eat",
				value = new Dictionary<string, string>{
					{"th", "แบร่! สู้หนูไม่ได้หรอกน่าาา"},{"en", "Boo! you can't compete with me."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF035\uF053\uF078\uF06A\uF036\uF063\uF066\uF05C\uF038\uF060\uF059\uF061\uF06A\uF070\uF040\uF070\uF06A\uF048\uF069\uF070\uF041\uF070\uF06A"}} }
			,new LangEntry () {key = "babt_taunt_king",
				value = new Dictionary<string, string>{
					{"th", "คิกๆ ไม่เอาไหนเลยอะ"},{"en", "Hichic, you're not good."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF038\uF05C\uF070\uF05C\uF078\uF059\uF02E\uF020\u1040n\uF03E\uF063\uF053\uF043\uF058\uF040\uF053\uF02C\uF039\uF05C\uF078\uF06A"}} }

			,new LangEntry () {key = "boy_draw",
				value = new Dictionary<string, string>{
					{"th", "เล่นกับเด็กทำได้แค่เสมอ แก้มือมัั้ยครับพี่"},{"en", "Tie with a child? Want to rematch?"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "boy_win",
				value = new Dictionary<string, string>{
					{"th", "แพ้เด็ก พี่อายมั๊ยละเนี่ย"},{"en", "Embarrased losing to a child?"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "boy_lose",
				value = new Dictionary<string, string>{
					{"th", "โด่ว พี่แกล้งเด็กนี่หว่า"},{"en", "Whew, are you kidding with a child?"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "boy_bored",
				value = new Dictionary<string, string>{
					{"th", "ไม่ต้องคิดมากหรอก เดินยังไงก็แพ้"},{"en", "Don't worry too much, you'll lose anyway."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "boy_happy",
				value = new Dictionary<string, string>(){
                    {"th", "เกมส์จบแล้วละน่าาา"},{"en", "The game is over now."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "boy_angry",
				value = new Dictionary<string, string>{
					{"th", "โมโหแล้วนะ!!"},{"en", "I'm angry now!!"}, {"mm", "\uF07F\uF071\uF061\uF04E\uF07F\uF071\uF064\uF050\uF07F\uF071"}} }
			,new LangEntry () {key = "boy_fear",
				value = new Dictionary<string, string>{
					{"th", "นี่ผมจะแพ้จริงๆหรอเนี่ย!?"},{"en", "Am I really losing?"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF061\uF04E\uF078\uF06A\uF064\uF075\uF04E\uF070\uF05C\uF070\uF059\uF020\uF058\uF076\uF067\u2031"}} }
			,new LangEntry () {key = "boy_taunt_eat",
				value = new Dictionary<string, string>{
					{"th", "เล่นอย่างงี้ กลับบ้านไปเถอะฮ่ะ"},{"en", "Please go home if you play like this"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "boy_taunt_king",
				value = new Dictionary<string, string>{
					{"th", "วางหมากลงเถอะ ยังไงก็แพ้"},{"en", "Resign now, you lose anyway."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF061\uF04E\uF078\uF06A"}} }

			,new LangEntry () {key = "maynie_draw",
				value = new Dictionary<string, string>{
					{"th", "เสมอกับหนู ต้องแก้มืออีกเกมนะคะ"},{"en", "Tie with me, you have to rematch."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "maynie_win",
					value = new Dictionary<string, string>{
                    {"th", "หนูว่าพี่ก็ฝีมือนะ แต่ยังไม่ผ่านนะคะ"},{"en", "You're good, but not good enough."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF080\uF05C\uF067\uF078\uF06A\uF064\uF075\uF05C\uF078\uF08B\uF059\u22650\uF078\uF06A\uF014\uF014"}} }
			,new LangEntry () {key = "maynie_lose",
                value = new Dictionary<string, string>{
					{"th", "ฝีมือใช้ได้นะคะพี่"},{"en", "You're quite good though."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF080\uF05C\uF067\uF078\uF06A\uF061\uF04E\uF040\uF062\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "maynie_bored",
					value = new Dictionary<string, string>{
					{"th", "ทำอะไรอยู่หนะ รีบๆจบเกมกันเถอะ"},{"en", "What are you doing, please hurry closing the match."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF078\uF06F\uF078\uF059\uF02E\uF070\uF067\uF059\uF027\uF075\uF067\uF078\uF06A\uF076\u1060o\n\uF078\uF059\uF076\uF05E\uF059\uF076\uF05E\uF059\uF05C\uF078\uF030\uF04E\uF041\uF038\uF05C\uF078\uF06A"}} }

			,new LangEntry () {key = "maynie_happy",
				value = new Dictionary<string, string>{
					{"th", "จะเล่นกี่ตา ก็ชนะใสใส"},{"en", "I would win whatsoever."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "maynie_angry",
					value = new Dictionary<string, string>{
                    {"th", "หึ่มมม! ทำไรอะ ไว้หน้ากันบ้างนะ"},{"en", "Hmm! What are you doing, please don't embarras me."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF078\uF06F\uF078\uF059\uF02E\u0020\uF070\uF067\uF059\uF027\uF075\uF067\uF078\uF06A\u2602\uF050\uF040\uF064\uF05C\uF04E\uF078\uF06A"}} }
			,new LangEntry () {key = "maynie_fear",
					value = new Dictionary<string, string>{
					{"th", "เห้ยย! ไม่จริงอะ เล่นใหม่อีกรอบได้ไหม"},{"en", "Hey, it's not true, could we rematch?"}, {"mm", "\uF078\uF057\uF059\uF02E\uF020\uF075\uF066\uF079\uF027\uF075\uF06F\uF020\uF03A\uF040\uF076\uF06A\uF078\uF059\uF075\uF064\u2038\uF05C\uF037\uF060\uF040\uF020\uF061\uF05C\uF048\uF041\uF05C\uF078\uF06A"}} }
			,new LangEntry () {key = "maynie_taunt_eat",
					value = new Dictionary<string, string>{
					{"th", "อิอิ ยังไม่ได้เอาจริงเลยนะ จะแพ้แล้วหรอ"},{"en", "Hehe, I'm not serious yet. Are you losing?"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "maynie_taunt_king",
					value = new Dictionary<string, string>{
                    {"th", "ถ้าสู้ไม่ได้ จะยอมแพ้ก็ไม่ว่านะ"},{"en", "If you can't win, you can resign."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }

			,new LangEntry () {key = "suchart_draw",
				value = new Dictionary<string, string>{
					{"th", "ไม่ธรรมดานี่ ต่ออีกสักกระดานดีมั้ย?"},{"en", "You're extraordinary, want to play another game?"}, {"mm", "\uF078\uF05C\uF064\uF075\uF040\uF076\uF06F\uF078\uF06A\uF020\uF059\uF076\uF067\u1060\n\uF048\uF059\uF06A\uF070\uF063\uF043\uF076\uF067\uF076\uF067\uF027\uF075\uF043\uF06F\uF078\uF020\uF059\uF040\uF078\uF027\uF040\uF039\uF04A\uF041\uF050\uF041\uF02E\uF07F\uF071\uF078\uF05C\uF078\uF06A"}} }
			,new LangEntry () {key = "suchart_win",
				value = new Dictionary<string, string>{
					{"th", "ไปฝึกมาใหม่นะ พี่จะคอยน้องอยู่ซอยเดิม"},{"en", "Go back to train more, I'll wait for you here."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "suchart_lose",
					value = new Dictionary<string, string>{
					{"th", "สอนผมเล่นหน่อยครับคุณพี่"},{"en", "Please teach me how to play."}, {"mm", "\uF078\uF076\uF058\uF034\uF067\uF078\uF06A\u2031\uF081\uF058\u2031\uF037\uF040\u2038"}} }
			,new LangEntry () {key = "suchart_bored",
				value = new Dictionary<string, string>{
					{"th", "ครอก....ตาใครเดินแล้วเนี่ย?"},{"en", "Zzz...whose turn is it?"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF076\uF076\uF067\uF02E\u2260\uF078\uF06A\uF076\uF040\uF078\uF0CE\uF069\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF076\u1060o\n\uF02E\uF075\uF066\uF07F\uF071\u1040n"}} }
			,new LangEntry () {key = "suchart_bored1",
				value = new Dictionary<string, string>{
					{"th", "พี่ไม่ได้หลับพี่แค่พักสายตา"},{"en", "I'm not asleep, I'm just resting."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "suchart_happy",
					value = new Dictionary<string, string>{
					{"th", "เกมนี้พี่ขอ"},{"en", "This game is mine."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "suchart_happy1",
					value = new Dictionary<string, string>{
					{"th", "น้องอยากเริ่มใหม่ไหม"},{"en", "Do you want to restart?"}, {"mm", "\uF080\uF058\uF040\uF037\uF07F\uF071\uF07F\uF071\uF076\uF078\uF06F\uF020\u2602\uF050\uF040\uF064\uF078\uF06A"}} }
			,new LangEntry () {key = "suchart_angry",
				value = new Dictionary<string, string>{
					{"th", "เล่นดีๆหน่อยไอน้อง"},{"en", "You should play better."}, {"mm", "\uF061\uF08B\uF05C\uF070\uF067\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "suchart_angry1",
					value = new Dictionary<string, string>{
					{"th", "น้องรู้จักพี่น้อยไปแล้ว"},{"en", "You don't know me well enough."}, {"mm", "\uF080\uF058\uF040\uF037\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF025\uF075\uF064\uF02E\uF070\uF038\uF05C\uF078\uF03A\uF040\uF062\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "suchart_fear",
					value = new Dictionary<string, string>{
					{"th", "พี่ขอเดินใหม่ได้ไหม"},{"en", "Could I move it again?"}, {"mm", "\u2031\uF040\uF02C\uF076\uF06A\uF078\uF07F\uF071\uF075\uF070\uF03A\uF040\u2038\uF040"}} }
			,new LangEntry () {key = "suchart_fear1",
					value = new Dictionary<string, string>{
					{"th", "ซวยจริงๆเลยเรา"},{"en", "How unlucky I am."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "suchart_shock",
					value = new Dictionary<string, string>{
					{"th", "หึ่มม ต้องให้เอาจริงสินะ"},{"en", "Hmm, I should be serious now."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF025\uF075\uF05D\uF025\uF075\uF05C\uF078"}} }
			,new LangEntry () {key = "suchart_shock1",
					value = new Dictionary<string, string>{
					{"th", "เห้อออ พลาดจนได้เรา"},{"en", "Herr, I missed at last."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF061\uF04E\uF078\uF06A\uF064\uF075\uF04E\uF070\uF040\uF02C\uF020\uF036\uF04E\uF040"}} }
			,new LangEntry () {key = "suchart_taunt_eat",
					value = new Dictionary<string, string>{
					{"th", "วินคลอง 4 พี่เองจำไว้"},{"en", "Bike taxi at canal 4, remember me."}, {"mm", "\uF076\uF053\uF078\uF06A\uF064\uF075\uF04E\uF070\u0020\uF07F\uF071\uF076\uF025\uF07F\uF071\uF076\uF07F\uF071\uF078\uF027\uF07F\uF071\uF078\uF06A"}} }
			,new LangEntry () {key = "suchart_taunt_eat1",
					value = new Dictionary<string, string>{
					{"th", "ยังไม่ได้เอาจริงเลยนะน้อง"},{"en", "I'm not getting serious with you yet."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF076\uF067\uF02C\uF025\uF075\uF05C\uF078"}} }
			,new LangEntry () {key = "suchart_taunt_king",
					value = new Dictionary<string, string>{
					{"th", "ฮ่าฮ่า เล่นกับพี่สนุกไหมละ"},{"en", "Haha, want to play with me?"}, {"mm", "\uF07F\uF071\uF076\uF05C\uF07F\uF071\uF076\uF059\uF04A\uF041\uF02E\uF06F\uF078\uF06A\uF064\uF075\uF05C\uF078\uF06A"}} }
			,new LangEntry () {key = "suchart_taunt_king1",
					value = new Dictionary<string, string>{
                    {"th", "พี่วินคนเดิม เพิ่มเติม มีฮอส"},{"en", "Same bike taxi, additionally have a king."}, {"mm", "\uF07F\uF071\uF076\uF041\uF04A\uF041\uF07F\uF071\uF076\uF067\u1040n\uF078\uF053\uF078\uF06A\u0020\u1060\n\uF076\uF067\u2038\uF04E\uF078\uF06A\u0020\uF048\uF043\uF027\uF04E\uF078\uF06A\uF070\uF05E\uF06E\uF054\uF041\uF07F\uF071\uF076\uF06A\uF075\uF060\uF078\uF06A\uF030\u1060d"}} }
			
			,new LangEntry () {key = "old_master_draw",
					value = new Dictionary<string, string>{
					{"th", "ไม่น่าเชื่อ ว่าจะมีฝีมือทัดเทียมกับข้า"},{"en", "You are unbelievably competent as me."}, {"mm", "\uF070\uF063\uF048\uF03A\uF040\uF062\u1060n\uF076\uF04E\uF041\uF040\uF062\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF080\uF05C\uF03E\uF078\uF06A\uF060\uF040\uF076\uF05D\uF079\uF070\uF07F\uF071\uF07F\uF071\uF034\uF05C\uF067\uF05D\uF079\uF070\uF067\uF078\uF06E\uF060\uF078\uF06A\uF04B\uF05C\uF067\uF078\uF06A"}} }
			,new LangEntry () {key = "old_master_win",
					value = new Dictionary<string, string>{
					{"th", "เฮ่อะๆ ยังอ่อนหัดอยู่นะ เจ้าหนู"},{"en", "Hehe, you are still noob, child."}, {"mm", "\uF033\uF06A\uF070\u0020\uF02C\uF076\uF067\uF076\uF04E\uF070\uF076\uF061\uF061\uF06D\uF078\uF06A\u1060o\n\uF02C\uF040\uF064\uF059\uF07F\uF071\ufffd\uF07F\uF071\ufffd\uF076\uF06A\uF070\uF040\uF070"}} }
			,new LangEntry () {key = "old_master_lose",
					value = new Dictionary<string, string>{
                    {"th", "ฮึ่ม..คราวหน้าเจอกันอีก ฉันไม่แพ้แกแน่"},{"en", "Hmm, next time I won't lose to you."}, {"mm", "\uF07F\uF071\u1060o\n\uF07F\uF071\u1060o\n\uF07F\uF071\ufffd\uF040\uF064\uF059\uF027\uF076\uF067\uF076\u1060\n\uF04E\uF040\uF061\uF07F\uF071\uF07F\uF071\uF076\uF054\uF037\uF078\uF078\uF078\uF06A\uF07F\uF071\uF078\uF06A"}} }
			,new LangEntry () {key = "old_master_bored",
					value = new Dictionary<string, string>{
					{"th", "นานแบบนี้ลุงหลับก่อนนะ"},{"en", "Let me sleep for this long time."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "old_master_bored1",
					value = new Dictionary<string, string>{
					{"th", "คิดให้ดีๆละ ถ้าอยากชนะลุง"},{"en", "Think carefully, if you wish to beat me."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "old_master_happy",
					value = new Dictionary<string, string>{
					{"th", "ตั้งใจเล่นหน่อย หนูน้อย"},{"en", "Please be careful, kid."}, {"mm", "\uF078\uF067\uF027\uF038\uF066\uF064\uF075\uF067\uF078\uF06A\uF076\uF041\uF04E\uF070\uF067"}} }
			,new LangEntry () {key = "old_master_happy1",
                    value = new Dictionary<string, string>{
                    {"th", "เล่นกับลุงยังเร็วไปร้อยปี"},{"en", "Hundred years earlier to compete with me."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "old_master_angry",
					value = new Dictionary<string, string>{
                    {"th", "ทำกับลุงแบบนี้หรอ"},{"en", "Do this to me?"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "old_master_angry1",
					value = new Dictionary<string, string>{
					{"th", "อย่าให้ลุงเอาจริง"},{"en", "Don't force me to be serious."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF076\uF067\uF02C\uF025\uF075\uF05C\uF078"}} }
			,new LangEntry () {key = "old_master_fear",
					value = new Dictionary<string, string>{
					{"th", "อย่ามาตลกกับลุง"},{"en", "Don't be kidding with me."}, {"mm", "\uF058\u2602\uF066\uF050\uF040\uF059\uF076\uF02E\uF020\u1040n\uF078\uF067\uF02C\uF044\uF080\uF05C\uF040\uF060\uF078\uF06A"}} }
			,new LangEntry () {key = "old_master_fear1",
					value = new Dictionary<string, string>{
					{"th", "ลุงอ่อนให้ก่อนละกัน"},{"en", "I just pretend to be weak."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF067\uF02E\uF020\uF068\uF078\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "old_master_shock",
					value = new Dictionary<string, string>{
                    {"th", "ลุงอ่อนให้หรอกนะ ไม่ได้เดินพลาด"},{"en", "I just let you win, not by my mistake."}, {"mm", "\uF073\uF067\uF02E\uF020\uF068\uF078\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\u1040n\uF078\uF06F\uF078\uF03A\uF040\uF036\uF04E\uF040\uF020\uF036\u1040n\uF04E\uF040\uF064\uF059\uF078\uF078"}} }
			,new LangEntry () {key = "old_master_shock1",
					value = new Dictionary<string, string>{
					{"th", "ไอหนู ทำอะไรเกรงใจคนแก่บ้าง"},{"en", "Kid, be polite with senior please."}, {"mm", "\uF076\uF066\uF078\uF070\uF04A\uF02E\uF020\uF060\uF076\uF075\uF078\uF078\uF027\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "old_master_taunt_eat",
					value = new Dictionary<string, string>{
					{"th", "มันอยู่ในแผนของลุง"},{"en", "It's in my plan."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "old_master_taunt_eat1",
					value = new Dictionary<string, string>{
					{"th", "ลุงคำนวณไว้หมดแล้วละ"},{"en", "I have calculated it all."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "old_master_taunt_king",
					value = new Dictionary<string, string>{
					{"th", "ยังอ่อนหัด!!!"},{"en", "Weak!!!"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\u2194"}} }
			,new LangEntry () {key = "old_master_taunt_king1",
					value = new Dictionary<string, string>{
					{"th", "ลุงสอนให้ไหม..ไอหนู"},{"en", "Let me teach you...kid."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF076\uF066\uF078\uF070\uF04A\uF02E\uF020\u1040n\uF078\uF053\uF07F\uF071\uF05C\uF078"}} }
			
			,new LangEntry () {key = "xian_draw",
					value = new Dictionary<string, string>{
					{"th", "ทำได้ไม่เลวเลย ใช้ได้ๆ"},{"en", "You're not ball at all."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF080\uF05C\uF067\uF078\uF06A\uF038\uF05C\uF078\uF08B\uF059\uF039\uF04A\uF037\uF020\uF037\uF04E\uF037\uF078\uF059\uF034\uF040\uF067\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "xian_win",
					value = new Dictionary<string, string>{
					{"th", "ฝีมือเจ้ายังห่างชั้นกับข้านัก"},{"en", "You're far for competing with me."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "xian_lose",
					value = new Dictionary<string, string>{
					{"th", "โอ้ ยังมีคนที่ฝีมือเหนือกว่าข้าอีกหรือนี่"},{"en", "Oh, there is someone stronger than me?"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "xian_bored",
					value = new Dictionary<string, string>{
					{"th", "เสร็จแล้วเรียกข้าด้วย ข้าไม่ได้มีเวลามากนักหรอกนะ"},{"en", "Call me when you're done. I don't have much time."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\u1064\uF078\uF0CE\uF069\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\u1064\uF078\uF078\uF078\uF040\uF064\uF075\uF067\uF078\uF06A\uF060\uF040"}} }
			,new LangEntry () {key = "xian_happy",
					value = new Dictionary<string, string>{
					{"th", "บอกว่าข้าคือผู้ไร้เทียมทานสิ แล้วข้าจะออมมือให้เจ้าบ้าง"},{"en", "Please tell me I'm invincible and I will let you win."}, {"mm", "\uF07F\uF071\uF014\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "xian_angry",
					value = new Dictionary<string, string>{
					{"th", "เหลวไหล!! ข้าจะแพ้เด็กน้อยอย่างเจ้าได้ยังไง"},{"en", "Nonsense!! how could I lose to you kid."}, {"mm", "\uF070\uF067\uF02E\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\u1064\uF078\uF078\uF040\uF034\uF05C\uF067\uF05C\uF040\uF040\uF070\uF038\uF05C\uF078\uF06A"}} }
			,new LangEntry () {key = "xian_fear",
					value = new Dictionary<string, string>{
					{"th", "ไม่ได้การละ! แบบนี้มีหวังข้าต้องแพ้เจ้าแน่"},{"en", "My bad!! I'm losing to you now."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF0CE\u2038\uF07F\uF071\uF014\uF06E\uF06F\uF059\uF040\uF020\uF07F\uF071\uF014\uF078\uF078\uF040\uF070"}} }
			,new LangEntry () {key = "xian_taunt_eat",
					value = new Dictionary<string, string>{
					{"th", "หึ เล่นบ้าอะไรของเจ้าหนะ"},{"en", "Huh, are you crazy?"}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071"}} }
			,new LangEntry () {key = "xian_taunt_king",
					value = new Dictionary<string, string>{
                    {"th", "ฮ่าๆ จะแข่งกับข้า มันไวไปสิบปี ไอ้หนูเอ้ย"},{"en", "Haha, it's ten years earlier to compete with me, kid."}, {"mm", "\uF07F\uF071\uF076\u1064\uF078\uF078\uF078\uF040\uF078\uF027\uF07F\uF078\uF027\uF07F\uF071\uF078\uF027\uF06A\uF07F\uF078\uF027\uF07F\uF071\uF015\uF075\uF036\uF02C\uF040\uF037\uF078\uF027\uF07F\uF071\uF061\uF059\uF07E\uF052\uF07F\uF078\uF070\uF067\uF078\uF06A"}} }

			,new LangEntry () {key = "editNotification1",
					value = new Dictionary<string, string>{
					{"th", "ต้องวางหมาก\nของทั้งสองฝ่าย\nก่อนเริ่มเกม"},{"en", "Must have\npieces from\nboth sides."}, {"mm", "ဂိမ္းမစခင္ ႏွစ္ဖက္စလံုးက က်ားေတြကို ေနရာခ်ရပါမယ္"}} }
			,new LangEntry () {key = "editSelect1",
					value = new Dictionary<string, string>{
					{"th", "เลือกฝ่ายที่จะ\nเริ่มเล่นก่อน"},{"en", "Choose the side\nto play first."}, {"mm", "ဂိမ္းစကစားမယ့္ အသင္းကိုေရြးပါ"}} }
			,new LangEntry () {key = "continue1",
					value = new Dictionary<string, string>{
					{"th", "มีเกมถูกเล่นค้างไว้ ต้องการเล่นต่อไหม"},{"en", "The game is being played, do you want to continue?"}, {"mm", "\uF063\uF067\uF07F\uF071\uF07F\uF071\uF076\uF078\uF072\uF040\uF02E\u0020\uF020\u1040n\uF07F\uF071\uF076\uF06F\uF078\uF040\uF05C\uF078\uF030\uF04E\uF019\uF76A\uF671"}} }
			,new LangEntry () {key = "rateUs1",
					value = new Dictionary<string, string>{
					{"th", "ห้าดาวจากคุณ จะเป็นกำลังใจให้พวกเราพัฒนาเกมที่ดีต่อไป"},{"en", "Five stars from you, are our spirit to continue developing good games."}, {"mm", "\uF040\uF02C\uF05C\uF05E\uF05C\uF037\uF02C\uF05B\uF05C\uF037\uF060\uF020\uF061\uF067\uF066\uF06D\uF040\uF069\uF04A\uF05C\uF078\uF06A\uF020\u2031\u2602\uF050\uF040\uF064\uF05C\uF059\uF078\uF06F\uF078\uF059\uF02E\uF020\uF061\uF06F\uF078\uF06F\uF078\uF059\uF038\uF067\uF066\uF06D\uF040\uF069\uF04A\uF041\uF078\uF040\uF060\uF078\uF06A\uF034\uF064\uF067\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF040\uF06F\uF078\uF06A\uF07F\uF071\uF07F\uF071\uF073\uF067\uF076\uF02C\uF059\uF076\u0020\uF056\uF052\uF064\uF078\uF06A"}} }
			,new LangEntry () {key = "exit1",
					value = new Dictionary<string, string>{
					{"th", "คุณต้องการ\nออกจากเกม\nใช่หรือไม่?"},{"en", "Would you like\nto quit\nthe game?"}, {"mm", "\uF061\uF040\uF039\uF04A\uF076\uF067\uF027\uF075\uF060\uF078\uF059\uF04A\u0020\u0020\uF06F\uF078\uF06A\uF07E\uF077\uF062\uF07F\uF071\u0020\u0020\uF07F\uF071\u1061\uF078\uF06A\uF037\uF060\uF040"}} }
			,new LangEntry () {key = "tutorial1",
					value = new Dictionary<string, string>{
					{"th", "ผลแพ้ชนะ"},{"en", "Result"}, {"mm", "\uF069\uF05D\uF06D\uF04E"}} }
			,new LangEntry () {key = "tutorial2",
					value = new Dictionary<string, string>{
                    {"th", "ฝ่ายที่ไม่เหลือตัวเดินจะเป็นฝ่ายแพ้\nฝ่ายที่ไม่มีตาเดินก็ถือว่าแพ้เช่นกัน"},{"en", "Player who does not have any piece left\nor could not move will lose."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\uF07F\uF071\u1061\uF078\uF06A"}} }
			,new LangEntry () {key = "tutorial3",
					value = new Dictionary<string, string>{
					{"th", "เมื่อไหร่ที่กินได้จะต้องกินเท่านั้น\nจะ<color=#FFCA00>เดินหนี</color> หรือ<color=#FFCA00>เดินตัวอื่นไม่ได้</color> \nเมื่อเริ่มกินหลายต่อต้องกินให้จบ"},{"en", "Player is forced to capture\nopponent's piece whenever\n possible. He could not make\nany <color=#FFCA00>other move</color> or <color=#FFCA00>move\n another piece.</color>\nHe must finish the continuous capturing move."}, {"mm", "\uF07F\uF071\uF070\uF07F\uF071\uF02E\uF07F\uF071\uF075\uF067\uF070\uF06A\uF064\uF075\uF040\uF070\uF076\uF06F\uF078\uF034\uF064\uF075\uF062\uF05C\uF067\uF078\uF06A\uF075\uF067\uF076\uF060\uF067\uF078\uF06A\uF003\u0028\u0029\uF076\uF07F\uF071\uF06F\uF078\uF06A\uF064\uF075\uF04E\uF078\uF027\uF070\uF034\uF064\uF0E5\uF062\uF05C\uF067\uF078\uF06A\uF0E6\uF003\u0028\u0029\uF076\uF04E\uF078\uF027\uF070\uF034\uF064\u0020\uF076\uF07F\uF071\uF034\uF064\uF075\uF062\uF05C\uF067\uF078\uF06A\uF003\n\u0028\u0029\uF075\uF067\uF076\uF060\uF067\uF062\uF05C\uF067\uF078\uF06A\uF045\uF059\uF078\uF027\uF070\uF076\uF067\uF076\uF060\uF067\uF078\uF06A\uF04E\uF078\uF027\uF070\uF075\uF04E\uF078\uF027\uF070\u007d\uF046\uF078\uF06A"}} }
			,new LangEntry () {key = "tutorial4",
					value = new Dictionary<string, string>{
					{"th", "เกมจะตัดสินให้เสมอกันถ้าตัวสุดท้าย\nบนกระดานเป็นฮอสทั้ง 2 ฝ่าย\n และตาสุดท้ายกินไม่ได้"},{"en", "The game will be a tie if both\n players have one king each,\n and the last move is not a\n capturing move."}, {"mm", "\uF07F\uF071\uF07F\uF071\uF041\uF078\uF040\uF0D0\uF07F\uF071\uF067\uF076\uF060\uF062\uF05C\uF0D3\uF076\uF05C\uF078\uF0DC\uF062\uF067\uF027\uF038\uF05E\uF078\uF040\uF024\u2005\u007B\uF07F\uF071\uF070\uF07F\uF071\uF037\uF080\uF05C\uF078\uF070\uF07F\uF071\uF078\uF06A\uF028\uF075\uF04E\uF078\uF027\uF070\uF06B\uF040\uF05D\uF079\uF07D\uF02C\u000A\u2005\u2005\uF07F\uF071\uF04E\uF078\uF027\uF070\uF0D8\uF076\uF05C\uF078\uF0F6\uF070\uF078\uF027\uF07F\uF0F9\uF070\uF040\uF099\uF07F\uF041\uF04A\uF040\uF009\uF078\uF04A\uF0D0\uF0CB\uF076\u1062\uF078\uF0CB\uF067\uF048\uF040\uF09A\uF078\uF04A\uF020\uF07F\uF078\uF027\uF058\uF07F\uF078\uF027\uF040\uF078\uF06F\uF263\uF055\uF0FF\uF113"}} }
			,new LangEntry () {key = "makBuyConfirm",
					value = new Dictionary<string, string>{
					{"th", "คุณต้องการแลกซื้อหรือไม่?"},{"en", "Would you like to trade?"}, {"mm", "\uF061\uF040\uF039\uF04A\uF076\uF067\uF027\uF075\uF060\uF078\u2235\u2335\uF080\uF02C\uF078\uF06F\uF078\uF06A\uF075\uF040\uF060\uF078\uF06A"}} }
			,new LangEntry () {key = "StampNotEnough",
					value = new Dictionary<string, string>{
					{"th", "คุณต้องการแลกซื้อหรือไม่?"},{"en", "Comfirm the purchase?"}, {"mm", "\uF03A\uF05C\uF070\u0020\uF07F\uF071\u1062\uF076\uF05C\uF078\u0020\uF069\uF04A\u0020\uF06F\uF067\uF060\uF054\uF070\uF040\uF070\uF078\uF06A\uF075\uF06F\uF067\uF02C\uF06F\uF078\uF06A"}} }
			,new LangEntry () {key = "editTtutorial1",
					value = new Dictionary<string, string>{
					{"th", "ใช้สองปุ่มนี้สำหรับ\nเลือกฝั่ง"}, {"en", "Use these buttons to switch active side"}, {"mm", "ခလုတ္ႏွစ္ခုသံုးၿပီး ဘက္ေျပာင္းပါ"}} }
			,new LangEntry () {key = "editTtutorial2",
					value = new Dictionary<string, string>{
					{"th", "ลองกดฝั่งบนดูสิคะ"},{"en", "Try to choose the upper side"}, {"mm", "အေပၚခလုတ္ကို အစမ္းႏိွပ္ၾကည့္ပါ"}} }
			,new LangEntry () {key = "editTtutorial3_1",
					value = new Dictionary<string, string>{
					{"th", "กดที่ช่องเพื่อวางหมาก"},{"en", "Tap on tile to place the piece"}, {"mm", "က်ားကိုေနရာခ်ရန္ လြတ္ေနေသာက်ားကြက္အေပါက္ကိုႏွိပ္ပါ"}} }
			,new LangEntry () {key = "editTtutorial3_2",
					value = new Dictionary<string, string>{
					{"th", "เราจะได้หมากตามฝั่ง\nที่เลือกไว้"},{"en", "We'll get piece from the active side"}, {"mm", "မိမိေရြးထားတဲ့ဘက္က က်ားနဲ႔ကစားရမွာျဖစ္ပါတယ္"}} }
			,new LangEntry () {key = "editTtutorial4",
					value = new Dictionary<string, string>{
					{"th", "ลองเปลี่ยนเป็นอีก\nฝั่งสิคะ"},{"en", "Try changing to other side"}, {"mm", "အျခားတစ္ဘက္ကိုလည္း အစမ္းေရြးၾကည့္ပါ"}} }
			,new LangEntry () {key = "editTtutorial5_1",
					value = new Dictionary<string, string>{
					{"th", "กดที่ช่องเพื่อวางหมาก"},{"en", "Tap on tile to place the piece"}, {"mm", "က်ားကိုေနရာခ်ရန္ လြတ္ေနေသာက်ားကြက္အေပါက္ကိုႏွိပ္ပါ"}} }
			,new LangEntry () {key = "editTtutorial5_2",
					value = new Dictionary<string, string>{
					{"th", "เมื่อเปลี่ยนฝั่งหมากที่ลง\nก็จะเปลี่ยนไปด้วย"}, {"en", "If active side changed,\n the piece will also \nchange accordingly"}, {"mm", "မိမိေရြးခ်ယ္ထားတဲ့ဘက္ေျပာင္းသြားတာနဲ႔ က်ားေတြလည္း ေျပာင္းသြားပါလိမ့္မယ္"}} }
			,new LangEntry () {key = "editTtutorial6",
					value = new Dictionary<string, string>{
					{"th", "ต่อไปจะเป็นการเเก้ไขหมาก"},{"en", "Next, we'll change\nthe pieces"}, {"mm", "ေနာက္တစ္ခုက က်ားကိုပံုစံေျပာင္းတာပါ"}} }
			,new LangEntry () {key = "editTtutorial7_1",
					value = new Dictionary<string, string>{
					{"th", "กดที่หมากอีกครั้ง\nเพื่อเปลี่ยนเป็นฮอส"},{"en", "Tap on existing piece to change it into the king"}, {"mm", "လက္ရွိက်ားကိုေနာက္တစ္ခ်က္ထပ္ႏွိပ္ၿပီး ကင္းေျပာင္းလို႔ရပါတယ္"}} }
			,new LangEntry () {key = "editTtutorial7_2",
					value = new Dictionary<string, string>{
					{"th", "กดอีกครั้งจะเป็นการ\nลบหมาก"}, {"en", "Tap again to remove the piece"}, {"mm", "က်ားကိုဖယ္ရွားဖို႔ ေနာက္တစ္ႀကိမ္ထပ္ႏွိပ္ပါ"}} }
			,new LangEntry () {key = "editTtutorial7_3",
					value = new Dictionary<string, string>{
					{"th", "หมากถูกลบเเล้วคะ"},{"en", "The piece is now removed"}, {"mm", "က်ားကို ဖယ္ရွားၿပီးပါၿပီ"}} }
			,new LangEntry () {key = "editTtutorial8",
					value = new Dictionary<string, string>{
					{"th", "ลองลบหมากตัวนี้ดูสิคะ"},{"en", "Try removing this last piece"}, {"mm", "ဒီက်ားကိုလည္း လက္ေတြ႕စမ္းၿပီး ဖယ္ရွားၾကည့္ပါ"}} }
			,new LangEntry () {key = "editTtutorial9_1",
					value = new Dictionary<string, string>{
					{"th", "ลองลบหมากตัวนี้ดูสิคะ"},{"en", "Try removing this last piece"}, {"mm", "ဒီက်ားကိုလည္း လက္ေတြ႕စမ္းၿပီး ဖယ္ရွားၾကည့္ပါ"}} }
			,new LangEntry () {key = "editTtutorial9_2",
					value = new Dictionary<string, string>{
					{"th", "ลองลบหมากตัวนี้ดูสิคะ"},{"en", "Try removing this last piece"}, {"mm", "ဒီက်ားကိုလည္း လက္ေတြ႕စမ္းၿပီး ဖယ္ရွားၾကည့္ပါ"}} }
			,new LangEntry () {key = "editTtutorial9_3",
					value = new Dictionary<string, string>{
					{"th", "หมากถูกลบเเล้วค่ะ"},{"en", "The piece is now removed"}, {"mm", "က်ားကို ဖယ္ရွားၿပီးပါၿပီ"}} }
			,new LangEntry () {key = "editTtutorial10",
					value = new Dictionary<string, string>{
					{"th", "กดที่ปุ่มตกลงหรือ\nยกเลิกเมื่อแก้ไขเสร็จ"},{"en", "Click on 'Comfirm' or 'Cancel' when you're done"}, {"mm", "အားလံုးၿပီးၿပီဆိုရင္ အတည္ျပဳမယ္ သို႔မဟုတ္ ပယ္ဖ်က္မယ္ ဆိုတဲ့ခလုတ္ကို ႏွိပ္ပါ"}} }
			,new LangEntry () {key = "editTtutorial11",
					value = new Dictionary<string, string>{
					{"th", "ยินดีด้วยคุณพร้อมสำหรับ\nการเเก้กระดานเเล้ว"},{"en", "Congratulation, you're now ready to edit the board"}, {"mm", "ဂုဏ္ယူပါတယ္။ အခုဆိုရင္သင္ဟာ က်ားကြက္ကို ကိုယ္တိုင္ျပင္ဆင္ဖို႔ အသင့္ျဖစ္ေနပါၿပီ"}} }
			,new LangEntry () {key = "editbacktogamescene",
					value = new Dictionary<string, string>{
					{"th", "ต้องการย้อนกลับ\nไปก่อนหน้าการแก้ไข\nหรือไม่"},{"en", "Do you want to revert the board back to the state before the editing?"}, {"mm", "ျပင္ဆင္သည့္စာမ်က္နှွာကိုမသြားခင္ မူလစာမ်က္နွာကို ျပန္လည္သြားလိုပါသလား"}} }
			,new LangEntry () {key = "edithelp1",
					value = new Dictionary<string, string>{
					{"en", "1.Tap on          or"}} }
			,new LangEntry () {key = "edithelp2",
					value = new Dictionary<string, string>{
					{"th", "   เพื่อเลือกฝั่งที่จะเเก้ไข"},{"en", "to select the active side"}, {"mm", "ျပင္ဆင္မယ့္အသင္းကို ေရြးခ်ယ္ရန္"}} }
			,new LangEntry () {key = "edithelp3",
					value = new Dictionary<string, string>{
					{"th", "2.คลิ๊กที่ช่องเพื่อ"},{"en", "2.Tap on tile to"}, {"mm", "၂။ လြတ္ေနသည့္က်ားကြက္အကြက္ကို ႏွိပ္ပါ"}} }
			,new LangEntry () {key = "edithelp4",
					value = new Dictionary<string, string>{
					{"th", "ครั้งที่ 1 วางหมาก\nครั้งที่ 2 สร้างฮอส\nครั้งที่ 3 ลบหมาก"},{"en", "- place piece\n- create king\n- delete piece"}, {"mm", "ပထမအႀကိမ္ က်ားကိုေနရာခ် ဒုတိယအႀကိမ္ ကင္းျဖစ္ေအာင္လုပ္ တတိယအႀကိမ္ က်ားကိုဖ်က္"}} }
			,new LangEntry () {key = "edithelp5",
					value = new Dictionary<string, string>{
					{"th", "     3.เมื่อเสร็จ"},{"en", "  3.When done,"}, {"mm", "   ၃။ ၿပီးသြားရင္"}} }
			,new LangEntry () {key = "edithelp6",
					value = new Dictionary<string, string>{
					{"th", "                  กดตกลง"},{"en", "                    confirm"}, {"mm", "             အတည္ျပဳတယ္ကို ႏွိပ္"}} }
			,new LangEntry () {key = "makCrownCap",
				value = new Dictionary<string, string>{
					{"th", "ฝาน้ำอัดลม"},{"en", "Crown Cap"}, {"mm", ""}} }
			,new LangEntry () {key = "makTeakWood",
				value = new Dictionary<string, string>{
					{"th", "ไม้สัก"},{"en", "Teak wood"}, {"mm", ""}} }
			,new LangEntry () {key = "makMarble",
				value = new Dictionary<string, string>{
					{"th", "หินอ่อน"},{"en", "Marble"}, {"mm", ""}} }
			,new LangEntry () {key = "makJade",
				value = new Dictionary<string, string>{
					{"th", "หยกเขียว"},{"en", "jade"}, {"mm", ""}} }
			,new LangEntry () {key = "editcontinue",
				value = new Dictionary<string, string>{
					{"th", "แตะเพื่อไปต่อ"},{"en", "Tap to continue"}, {"mm", ""}} }
			,new LangEntry () {key = "tacticText1",
					value = new Dictionary<string, string>{
					{"th", "เดินฮอสอีก {0} ตาจะเสมอ"},{"en", "Moving king for {0} turn(s) will be a tie"}, {"mm", ""}} }
			,new LangEntry () {key = "share1",
					value = new Dictionary<string, string>{
					{"th", "ร่วมฝึกทักษะ พัฒนาความสามารถของคุณกับ หมากฮอสขั้นเทพ ถ้าคุณเจ๋งจริง มาลองกัน!!"},{"en", "Practice your skills, delelop your capabilities with Thai Checkers. Come if you're good!!"}, {"mm", ""}} }
			,new LangEntry () {key = "person",
					value = new Dictionary<string, string>{
					{"th", "/{0} คน"},{"en", "/{0} person"}, {"mm", "/{0} ေယာက္"}} }
			,new LangEntry () {key = "StampNotEnoughBuy",
					value = new Dictionary<string, string>{
					{"th", "คุณมีแสตมป์ไม่เพียงพอ ต้องการจะซื้อหรือไม่?"},{"en", "You don't have enough stamps, want to buy?"}, {"mm", ""}} }
			,new LangEntry () {key = "buyStampFinished",
					value = new Dictionary<string, string>{
					{"th", "ขอบคุณที่ซื้อแสตมป์ ระบบกำลังทำการจัดส่ง"},{"en", "Thanks for buying stamps. The system is delivering them."}, {"mm", ""}} }
			,new LangEntry () {key = "inviteFriend1",
					value = new Dictionary<string, string>{
					{"th", "เกมหมากฮอสอันนี้สนุกดีนะ ลองมาเล่นด้วยกันหน่อย"},{"en", "This checkers game are very fun. Let's play together."}, {"mm", ""}} }
			,new LangEntry () {key = "inviteFriend2",
					value = new Dictionary<string, string>{
					{"th", "ชอบเล่นหมากฮอสไหม?"},{"en", "Do you like to play checker?"}, {"mm", ""}} }
			,new LangEntry () {key = "report_problem1",
					value = new Dictionary<string, string>{
					{"th", "ปัญหาที่พบ ดังนี้"},{"en", "Occured problems, as followed"}, {"mm", "\uF069\uF05D\uF06D\uF04E\uF073\uF076\uF063\u1060o\n\uF07F\uF071\uF075\uF04A\uF076\uF076\uF078\uF027\uF076\uF067\u1061\uF078\uF06F"}} }
			,new LangEntry () {key = "report_problem2",
					value = new Dictionary<string, string>{
					{"th", "แจ้งปัญหาหมากฮอส ขั้นเทพ เกมกระดานไทย"},{"en", "Report bugs/problem, Thai Checker"}, {"mm", "\uF076\uF078\uF02C\uF07F\uF071\uF078\uF0CE\u2038\uF076\uF067\uF07F\uF071\uF076\uF069\uF05D\uF06D\uF04E\uF078\uF027\uF061\u1061\uF067\uF07F\uF071\uF076\uF004\uF078\uF076\uF078\uF0CE\uF069\uF07F\uF071\uF076\uF078\uF040\uF058\uF040\uF070\uF076\uF06F\uF078\uF06F\uF042\uF078\uF040\uF07F\uF076\uF060\uF070\u1060n"}} }
			,new LangEntry () {key = "invite_friend3",
				value = new Dictionary<string, string>{
					{"th", "ชวนเพื่อนรับฟรี\nแสตมป์\nคุณต้องการชวนหรือไม่?"},{"en", "Free Stamp\nfor invite friends,\ndo you want to invite?"}, {"mm", "\uF06B\uF07F\uF078\uF027\uF004\uF078\uF076\uF078\uF0CE\uF069\uF07F\uF071\uF076\uF078\uF040\uF024\u0020\uF048\uF037\uF066\uF04A\uF076\u0020\uF07F\uF071\u1062\uF076\uF05C\uF078\u0020\uF061\uF080\uF05C\uF040\uF036\uF07F\uF071\uF076\uF060\uF067\uF07F\uF078\uF027\uF038\uF05C\uF078\uF064\uF02C\uF064\uF076\uF06A\uF076\uF067\uF04B\uF04A\uF078\uF027\uF076\uF067\u1061\uF078\uF028\u1064\uF078\uF077\u1064\uF078\uF027\uF038\uF05C\uF078\u2278\uF02C\uF075\uF04E\uF04A\uF03A\uF040\uF036\uF037\uF060\uF067\uF027\uF037\uF063\uF066\uF02C\uF075\uF04E\uF04A\uF078\uF06A"}} }
			,new LangEntry () {key = "login_facebook1",
				value = new Dictionary<string, string>{
					{"th", "ล็อกอินเฟสบุ๊ค รับแสตมป์\n<color=#FFCA00>ฟรี 20 ดวง</color>"},{"en", "Login from facebook, get free Stamp 20 ea."}, {"mm", ""}} }
			,new LangEntry () {key = "joyPlay1",
					value = new Dictionary<string, string>{
                    {"th", "จอย 1 กดปุ่ม A"},{"en", "Controller 1 press A"}, {"mm", "Joy \uF040\uF020\uF020A \uF064\uF036\uF062\uF06F\uF062\uF078\uF04E\uF078\uF06A"}} }
			,new LangEntry () {key = "joyPlay2",
					value = new Dictionary<string, string>{
                    {"th", "จอย 2 กดปุ่ม A"},{"en", "Controller 2 press A"}, {"mm", "Joy ၂\uF020\uF020A \uF064\uF036\uF062\uF06F\uF062\uF078\uF04E\uF078\uF06A"}} }
			,new LangEntry () {key = "joyPlay3",
					value = new Dictionary<string, string>{
					{"th", "เล่นจอยเดียว"},{"en", "Play with 1 controller"}, {"mm", "Joy \uF040\uF020\uF06F\uF063\uF068\uF067\uF043\uF06B\uF048\uF02C\uF070\uF04E"}} }
			,new LangEntry () {key = "joyReady1",
					value = new Dictionary<string, string>{
					{"th", "จอย 1 พร้อมแล้ว"},{"en", "Controller 1 ready"}, {"mm", ""}} }
			,new LangEntry () {key = "joyReady2",
					value = new Dictionary<string, string>{
					{"th", "จอย 2 พร้อมแล้ว"},{"en", "Controller 2 ready"}, {"mm", ""}} }
			,new LangEntry () {key = "getStamp",
					value = new Dictionary<string, string>{
					{"th", "คุณได้รับแสตมป์"},{"en", "You got Stamps"}, {"mm", ""}} }
			,new LangEntry () {key = "makActive",
				value = new Dictionary<string, string>{
					{"th", "ใช้งานอยู่"},{"en", "Active"}, {"mm", ""}} }
			,new LangEntry () {key = "cordition",
				value = new Dictionary<string, string>{
					{"th", "เงื่อนไข"},{"en", "Condition"}, {"mm", "သေဘာတူညီခ်က္"}} }
			,new LangEntry () {key = "owned",
				value = new Dictionary<string, string>{
					{"th", "มีอยู่แล้ว"},{"en", "Owned"}, {"mm", "ရွိၿပီးသား"}} }
			,new LangEntry () {key = "ea",
				value = new Dictionary<string, string>{
					{"th", "ดวง"},{"en", "ea."}, {"mm", "\uF045\uF064\uF070\uF04E"}} }
			,new LangEntry () {key = "conditionBuyMak1",
					value = new Dictionary<string, string>{
					{"th", "เล่นกับ{0}และแชร์ผล"},{"en", "Play with {0} and share result"}, {"mm", ""}} }
			,new LangEntry () {key = "conditionBuyMak2",
					value = new Dictionary<string, string>{
					{"th", "เคลียร์หมากกล {0} ด่าน ในโหมด {1}"},{"en", "Clear on {0} stages in {1} mode to unlock"}, {"mm", ""}} }
			,new LangEntry () {key = "unlock",
				value = new Dictionary<string, string>{
					{"th", "ปลดล็อค"},{"en", "Unlock"}, {"mm", ""}} }
			,new LangEntry () {key = "game_end",
				value = new Dictionary<string, string>{
					{"th", "จบ"},{"en", "end"}, {"mm", "ၿပီးပါၿပီ"}} }
			,new LangEntry () {key = "tu_revolving_move",
					value = new Dictionary<string, string>{
					{"th", "หมาก วนเวียน"},{"en", "Revolving move"}, {"mm", ""}} }
			,new LangEntry () {key = "tutorai_tactic_txt1",
					value = new Dictionary<string, string>{
                    {"th", "ทั้ง 2 ฝ่ายมีการเดินฮอสเท่านั้น โดยเดินได้\nฝ่ายละ 16 ตา เมื่อครบจะตัดสินให้เสมอกัน\nแต่หากเดินเบี้ยหรือมีการกินจะเริ่มนับใหม่"},{"en", "When both sides only move kings\n for 16 turns it'll be decide\n as draws. If there is the moving of normal\n piece in between, the move count will be reset."}, {"mm", ""}} }
			,new LangEntry () {key = "capturing_move",
				value = new Dictionary<string, string>{
					{"th", "กินจนสุดทาง"},{"en", "Capturing move"}, {"mm", "ေနာက္ဆံုးအထိစား"}} }
			,new LangEntry () {key = "eatch",
				value = new Dictionary<string, string>{
					{"th", "ดวง"},{"en", "ea."}, {"mm", "ၾကယ္"}} }
			,new LangEntry () {key = "end_game_result",
					value = new Dictionary<string, string>{
					{"th", "สะสมครบ {0}/{1} ดวง"},{"en", "Collecting {0}/{1} stars"}, {"mm", ""}} }
			,new LangEntry () {key = "end_game_progress",
					value = new Dictionary<string, string>{
					{"th", "เหลือดาวอีก {0} ดวง จะเก็บเพิ่มไหม?"},{"en", "Another {0} stars,\nwant to collect more?"}, {"mm", ""}} }
			,new LangEntry () {key = "facebook_not_login",
					value = new Dictionary<string, string>{
					{"th", "ไม่สามารถเชื่อมต่อเฟสบุ๊คได้"},{"en", "Cannot connect to Facebook"}, {"mm", "ေဖ့ဘုတ္ႏွင့္ခ်ိတ္ဆက္မရပါ"}} }
			,new LangEntry () {key = "position",
				value = new Dictionary<string, string>{
					{"th", "กำลังเล่น"},{"en", "playing"}, {"mm", "ကစားေနပါတယ္"}} }
			,new LangEntry () {key = "pass",
				value = new Dictionary<string, string>{
					{"th", "ผ่านแล้ว"},{"en", "cleared"}, {"mm", "ရွင္းသြားပါၿပီ"}} }
			,new LangEntry () {key = "NotifyOverMak",
				value = new Dictionary<string, string>{
					{"th", "ห้ามลงหมากเกิน 8 ตัว"},{"en", "Cannot place more than 8 pieces for each sides"}, {"mm", "က်ား ၈ ေကာင္ထက္ပိုမထားရ"}} }
			,new LangEntry () {key = "ExitTutorialEditMode",
					value = new Dictionary<string, string>{
					{"th", "คุณต้องการ\nออกจากโหมดฝึกสอน?"}, {"en", "Do you want to leave tutorial mode?"}, {"mm", "အစမ္းေလ့က်င့္ျခင္းမွ ရပ္တန္႔လိုပါသလား?"}} }
			,new LangEntry () {key = "Guide",
				value = new Dictionary<string, string>{
					{"th", "หมากเงา"},{"en", "Guide"}, {"mm", ""}} }
			,new LangEntry () {key = "BGM",
				value = new Dictionary<string, string>{
					{"th", "เพลง"},{"en", "BGM"}, {"mm", ""}} }
			,new LangEntry () {key = "Number",
				value = new Dictionary<string, string>{
					{"th", "ตัวเลข"},{"en", "Number"}, {"mm", ""}} }
			,new LangEntry () {key = "Sound",
				value = new Dictionary<string, string>{
					{"th", "เสียง"},{"en", "Sound"}, {"mm", "\uF076\uF06C\uF022"}} }
			,new LangEntry () {key = "Vibrate",
				value = new Dictionary<string, string>{
					{"th", "สั่น"},{"en", "Vibrate"}, {"mm", ""}} }
			,new LangEntry () {key = "Animation",
				value = new Dictionary<string, string>{
					{"th", "อนิเมชัน"},{"en", "Animate"}, {"mm", "အန္နီေမးရွင္း"}} }
			,new LangEntry () {key = "contentMenu",
				value = new Dictionary<string, string>{
					{"th", "เมนูตั้งค่า"},{"en", "Menu"}, {"mm", ""}} }
			,new LangEntry () {key = "contentUndo",
				value = new Dictionary<string, string>{
					{"th", "ย้อนกลับ"},{"en", "Undo"}, {"mm", "ျပန္လုပ္မယ္"}} }
			,new LangEntry () {key = "contentCancel",
					value = new Dictionary<string, string>{
					{"th", "ยกเลิกหมากที่ต้องการเดิน"},{"en", "Cancel the lastest move"}, {"mm", "ေနာက္ဆံုးေရႊ႕ရမယ့္ က်ားကို ျပန္လည္ရုပ္သိမ္းပါတယ္"}} }
			,new LangEntry () {key = "contentNext",
					value = new Dictionary<string, string>{
					{"th", "กดปุ่มตกลงเพื่อไปต่อ"},{"en", "Press middle to continue"}, {"mm", "ေရွ႕ဆက္ရန္ သေဘာတူပါသည္ ဆိုတဲ့ခလုတ္ကိုႏွိပ္ပါ"}} }
			,new LangEntry () {key = "yourTurn",
					value = new Dictionary<string, string>{
					{"th", "ตาของคุณ"},{"en", "Your Turns"}, {"mm", "သင့္အလွည့္"}} }
			,new LangEntry () {key = "controller",
				value = new Dictionary<string, string>{
					{"th", "ปุ่มบังคับทิศทาง"},{"en", "Directional keys"}, {"mm", "ဦးတည္ခ်က္ျပခလုတ္"}} }
			,new LangEntry () {key = "contentController",
					value = new Dictionary<string, string>{
					{"th", "บังคับทิศทางตัวเลือกด้วยลูกศร ขึ้น ลง ซ้าย ขวา"},{"en", "Control direction with up, down, left and right arrow"}, {"mm", "အေပၚ၊ ေအာက္၊ ဘယ္၊ ညာ ျမႇားအသံုးျပဳ၍ ဦးတည္ခ်က္ေရြးပါ"}} }
			,new LangEntry () {key = "titleBack",
					value = new Dictionary<string, string>{
					{"th", "บุ่มย้อนกลับ"},{"en", "Back button"}, {"mm", "ေနာက္သို႔သြားရန္ခလုတ္"}} }
			,new LangEntry () {key = "contentBack",
					value = new Dictionary<string, string>{
					{"th", "เปิด/ปิด เมนูตั้งค่า"},{"en", "Open/Close setting menu"}, {"mm", "အဖြင့္/အပိတ္ စက္တင္"}} }
			,new LangEntry () {key = "titleOk",
				value = new Dictionary<string, string>{
					{"th", "ปุ่มตกลง"},{"en", "Ok Button"}, {"mm", "အိုေခ ခလုတ္"}} }
			,new LangEntry () {key = "contentOk",
					value = new Dictionary<string, string>{
					{"th", "ยืนยัน/ยกเลิกหมากที่ต้องการเดิน\nยืนยันตัวเลือก/ต่ำแหน่งเดินหมาก"},{"en", "Confirm/Cancel selected piece\nConfirm selection/position of selected piece movement"}, {"mm", "ေရႊ႕မည့္က်ားကိုအတည္ျပဳရန္/ရုတ္သိမ္းရန္ ေရြးခ်ယ္ထားေသာက်ားအားေရႊ႕မည့္ေနရာအားအတည္ျပဳရန္"}} }
			,new LangEntry () {key = "rateUs",
				value = new Dictionary<string, string>{
					{"th", "ให้คะแนน"},{"en", "Rate Us"}, {"mm", ""}} }
			,new LangEntry () {key = "acheivement",
					value = new Dictionary<string, string>{
					{"th", "ความสำเร็จ"},{"en", "Achievement"}, {"mm", "ေအာင္ျမင္မႈ"}} }
			,new LangEntry () {key = "login",
					value = new Dictionary<string, string>{
					{"th", "ล็อคอิน"},{"en", "Login"}, {"mm", ""}} }
			,new LangEntry () {key = "moreGame",
					value = new Dictionary<string, string>{
					{"th", "เกมอื่นๆ"},{"en", "More Games"}, {"mm", ""}} }
			,new LangEntry () {key = "tutorial",
					value = new Dictionary<string, string>{
					{"th", "วิธีเล่น"},{"en", "Tutorial"}, {"mm", ""}} }
			,new LangEntry () {key = "availableStamps",
					value = new Dictionary<string, string>{
					{"th", "แสตมป์ที่มีอยู่"},{"en", "Available Stamps"}, {"mm", "ရရွိႏိုင္ေသာတံဆိပ္ေခါင္းမ်ား"}} }
			,new LangEntry () {key = "editing",
					value = new Dictionary<string, string>{
					{"th", "กำลังแก้ไข"},{"en", "Editing"}, {"mm", "ျပင္ဆင္ေနပါတယ္"}} }
			,new LangEntry () {key = "professional mode",
					value = new Dictionary<string, string>{
					{"th", "มืออาชีพ"},{"en", "Professional"}, {"mm", ""}} }
			,new LangEntry () {key = "normal mode",
					value = new Dictionary<string, string>{
					{"th", "ผู้เล่นทั่วไป"},{"en", "Normal"}, {"mm", ""}} }
			,new LangEntry () {key = "master mode",
					value = new Dictionary<string, string>{
					{"th", "ขั้นเทพ"},{"en", "Master"}, {"mm", ""}} }
			,new LangEntry () {key = "restore_button",
					value = new Dictionary<string, string>{
					{"th", "กู้คืน\nการปิดโฆษณา"},{"en", "Restore\nNo Ads"}, {"mm", "ေၾကာ္ျငာျပန္ထည့္မယ္"}} }

		}; 


		// Sets _CurrentLang once at type initialisation. Later changes happen only through
		// ChangeLang, which calls UpdateLang again after saving the new preference.
		UpdateLang ();

		// Builds the key index that Text depends on. LangEntry is a class and the selector passes
		// each row through, so db and _Data refer to the same row objects; db[0] and
		// _Data["default"] are one and the same instance.
		_Data = db.ToDictionary (v => v.key, v => v);
    }

    /// <summary>
    /// Switches the UI language at run time. The code is saved exactly as given, without the
    /// trimming and lowercasing that UpdateLang applies to device languages. Callers must therefore
    /// pass the lowercase codes the rows use. For example, 'TH' would be saved and become current,
    /// but every Text lookup would miss it and return English.
    /// </summary>
    public static void ChangeLang(string lang)
    {
        // Saves the choice under 'CurrentLang', the same key UpdateLang reads. Because UpdateLang
        // prefers a saved non-empty value, this choice also takes precedence over the device
        // language on the next start.
        PlayerPrefs.SetString("CurrentLang", lang);
        // Reloads _CurrentLang from the preference just written. This has to come before the
        // broadcast, so that handlers calling Text, Image or GetCurrentLang while handling it see
        // the new language and not the old one.
        UpdateLang();
        // Passes the message name 'OnUpdateLanguage' to TCHelper.BroadcastAll so other components
        // can redraw their text. Text caches nothing per language, so only strings already on
        // screen need refreshing; later lookups pick up the new code on their own.
        TCHelper.BroadcastAll("OnUpdateLanguage");
    }

	/// <summary>
	/// Returns the code in force. This may be a saved value such as 'th', or a two-letter device
	/// code that has no column in the table, in which case Text serves English.
	/// </summary>
	public static string GetCurrentLang(){
		return _CurrentLang;
	}

    /// <summary>
    /// A saved non-empty preference wins and is used as stored. Otherwise the device language is
    /// cut to its first two characters and lowercased. Example: with nothing saved and a device
    /// string of 'EN-US', Length 5 &gt; 2 gives 'EN', and ToLower gives 'en'.
    /// </summary>
    private static void UpdateLang()
    {
        // string.Empty as the default means a missing preference and an empty saved one are
        // treated the same by the check below.
        _CurrentLang = PlayerPrefs.GetString("CurrentLang", string.Empty);
        // Only an unset or empty preference reaches the device lookup. A saved value skips the
        // normalisation below, so its case and length stay as ChangeLang stored them.
        if (string.IsNullOrEmpty(_CurrentLang))
        {
            // Asks the native layer for the device language. The next two steps reshape the result
            // so it can match the two-letter lowercase codes in the rows.
            _CurrentLang = Pritaza.Native.GetSystemLanguage();
            // Values of two characters or fewer are kept whole, so a two-letter code only has its
            // case adjusted below.
            if (_CurrentLang.Length > 2)
            {
                // Keeps the first two characters; 'th_TH' becomes 'th'. A language whose
                // two-letter prefix is not one of the row codes still ends up as _CurrentLang, and
                // Text then falls back to English for it.
                _CurrentLang = _CurrentLang.Substring(0, 2);
            }
            // Lowercasing is needed because lookups on the language code are case-sensitive and
            // the rows use lowercase codes; 'TH' would never match 'th'.
            _CurrentLang = _CurrentLang.ToLower();
        }
    }

    /// <summary>
    /// Loads a localized sprite from Unity Resources, trying four paths in turn and stopping at the
    /// first hit. For _CurrentLang 'th' and name 'btn', the order is TC/Lang/th/btn,
    /// TC/Lang/en/btn, Global/th/btn, Global/en/btn. A check on the selected game then decides
    /// whether that result is kept. Callers receive null when no tried path holds a sprite.
    /// </summary>
    public static Sprite Image(string name)
    {
        // The game-specific folder for the current language comes first, so a sprite placed there
        // overrides both the English and the Global versions of the same name.
        Sprite res = Resources.Load<Sprite>(string.Format("TC/Lang/{0}/{1}", _CurrentLang, name));
        // Resources.Load returns null when no asset of type Sprite exists at the path. Each
        // fallback below relies on that to decide whether to try the next path.
        if (res == null)
        {
            // English under TC/Lang is tried before the current language under Global. A
            // TC/Lang/en sprite therefore beats a Global/<current> sprite of the same name.
            res = Resources.Load<Sprite>(string.Format("TC/Lang/{0}/{1}", "en", name));
        }
        // The shared Global folders are tried only when neither TC/Lang folder has the sprite.
        if (res == null)
        {
            // Current language within Global, mirroring the first step for the shared folder.
            res = Resources.Load<Sprite>(string.Format("Global/{0}/{1}", _CurrentLang, name));
        }
        // Last step of the general chain; if this lookup misses too, res stays null.
        if (res == null)
        {
            // English copy in the shared folder, the final general fallback.
            res = Resources.Load<Sprite>(string.Format("Global/{0}/{1}", "en", name));
        }

        //TH only
        if (Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO)
        {
            // When Global's GameSelected matches the one ActiveGame value tested here, the chain's
            // result is replaced unconditionally. The sprite is reloaded from Global/th and then
            // Global/en, ignoring _CurrentLang and the TC/Lang folders. A sprite found earlier is
            // dropped, and if neither of these two paths has the name, the method returns null
            // even though an earlier path matched.
            res = Resources.Load<Sprite>(string.Format("Global/{0}/{1}", "th", name));
            // Falls back only within Global in this branch; TC/Lang is not consulted again.
            if (res == null)
            {
                // English copy under Global; the last attempt in this branch.
                res = Resources.Load<Sprite>(string.Format("Global/{0}/{1}", "en", name));
            }
        }
        // May be null, so callers must handle a missing sprite.
        return res;
    }

    /// <summary>
    /// Same approach as Image, but limited to the shared Global folders and with no game-selection
    /// check. It tries Global/&lt;current&gt;/&lt;name&gt;, then Global/en/&lt;name&gt;, and
    /// otherwise returns null.
    /// </summary>
    public static Sprite GlobalImage(string name)
    {
        // Current language first, so a localized copy overrides the English one when both exist.
        Sprite res = Resources.Load<Sprite>(string.Format("Global/{0}/{1}", _CurrentLang, name));
        // Resources.Load yields null for a missing sprite, which triggers the English attempt.
        if (res == null)
        {
            // Single fallback; there is no further path after English.
            res = Resources.Load<Sprite>(string.Format("Global/{0}/{1}", "en", name));
        }
        // Null when neither folder has a sprite with this name.
        return res;
    }


    /// <summary>
    /// Two fallback stages. Traces: Text("draw") with 'th' returns the Thai text; with 'fr' it
    /// returns 'Draw' because 'fr' is absent; Text("nope") with 'th' returns '-' from the default
    /// row; Text("nope") with 'fr' also returns '-' through the default row's English;
    /// Text("edithelp1") with 'mm' returns its English text. A null key makes TryGetValue throw
    /// ArgumentNullException instead of falling back.
    /// </summary>
    public static string Text(string key)
    {
        // TryGetValue always assigns its out parameter, setting it to null on a miss. This initial
        // value is therefore overwritten by the lookups below and is never what a failed lookup
        // returns; the 'NULL' branch covers that case.
        string txt = string.Empty;
        // Row chosen for this lookup: either the match for key or the fallback row.
        LangEntry data;
        // Case-sensitive exact match on the row key.
        if(!_Data.TryGetValue(key, out data))
        {
            // Falls back by position, not by looking up 'default', so reordering db changes what
            // every unknown key displays.
            data = db[0];
        }
        // Lookup by the current code. When the row has the code, its text is returned as stored,
        // without checking content or length.
        if (!data.value.TryGetValue(_CurrentLang, out txt))
        {
            // English is the second choice for every language, including codes that no row knows.
            if(!data.value.TryGetValue("en", out txt)){
                // Literal marker text returned when a row has neither the current language nor
                // English, so callers get a visible word instead of null.
                txt = "NULL";
            }
        }

        return txt;
    }
}
