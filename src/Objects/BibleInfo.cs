/*
 * Maps a bible data file to a fixed set of display metadata: its language, long and short names, a
 * description, an HTML meta tag to add to pages, a flag for Asian scripts and a list of long book
 * names. Callers get an instance only through the static GetBibleInfo, which runs the private
 * constructor anew on each call. The constructor first gives every field an English default. It
 * then checks that the file exists, lower-cases the file's name without directory or extension,
 * and lets one case of a large switch override some of those defaults. All properties are
 * get-only, so the values chosen in the constructor stay fixed.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Core.Objects
{
    using Core.Common;

    /// <summary>
    /// Get the metadata for a bible
    /// </summary>

    public class BibleInfo
    {
        /// <summary>
        /// Set to English before the file check. Every named case sets it again, and the default
        /// case sets English once more, so a file whose name is not listed reports English.
        /// </summary>
        private LanguageType language;
        /// <summary>
        /// Full display name. Every named case sets it; the default case sets "Bible", so all
        /// unknown files share that long name.
        /// </summary>
        private string bibleNameLong;
        /// <summary>
        /// Short display name. It is not unique: "danish" and "dansk" both give "Danish", and every
        /// unknown file gives "Bible", so code that lists short names of several files can see
        /// repeats. None of the short names set here contains a comma.
        /// </summary>
        private string bibleNameShort;
        /// <summary>
        /// HTML meta markup naming a character set and, for Thai, a content language. It stays the
        /// empty string unless a case sets it, and only the arabic, chinesebig5, hebgrkeng, korean,
        /// russian and thai cases do.
        /// </summary>
        private string metaLangTagToAdd;
        /// <summary>
        /// Free text shown to the user. Some entries hold "\r\n" pairs as paragraph breaks. It
        /// stays empty for the default case, and the nlt case sets it to empty explicitly.
        /// </summary>
        private string description;
        /// <summary>
        /// True only for the chinesebig5, korean and thai cases; every other case, including the
        /// default, leaves the false set below.
        /// </summary>
        private bool isAsian;
        /// <summary>
        /// Long book names in the bible's language, loaded from Config.LongBookNames. Cases that
        /// don't assign it, such as arabic, finnish, russian or hungarian, keep the English list
        /// loaded before the file check.
        /// </summary>
        private string[] bookNames;

        /// <summary>
        /// Private so that instances come only from GetBibleInfo. If the file is absent the
        /// constructor throws before the switch runs, so a caller never gets an object for a
        /// missing file.
        /// </summary>
        private BibleInfo(string FileName)
        {
            // Defaults are assigned before the existence check so that every field holds a value
            // even for a case that overrides only some of them. For example the "asv" case sets
            // neither the meta tag nor the Asian flag and relies on the empty string and false
            // given here.
            language = LanguageType.English;
            bibleNameLong = "";
            bibleNameShort = "";
            metaLangTagToAdd = "";
            description = "";
            isAsian = false;
            // This call runs for every file, even when the matching case then replaces the list
            // with another language's names, so a French or German file calls Config.LongBookNames
            // twice.
            bookNames = Config.LongBookNames(LanguageType.English);

            // Holds the switch key: the file's own name, without directory or extension, in lower
            // case.
            string BibleFileNameWithoutPath;
            // File.Exists returns false for a null or empty path and for a path it cannot check,
            // so each of these ends in the exception below instead of a later failure inside Path.
            if (File.Exists(FileName))
            {
                // GetFileNameWithoutExtension removes the directory and only the last extension.
                // "C:\Data\Bibles\KJV.BIX" gives "KJV", lower-cased to "kjv", which matches its
                // case. "kjv.old.bix" gives "kjv.old" and falls to the default. Lower-casing lets
                // file names in any letter case match the lower-case labels.
                BibleFileNameWithoutPath = Path.GetFileNameWithoutExtension(FileName).ToLower();
            }
            else
            {
                // The path is joined straight to the message text. Nothing in this class catches
                // the exception, so it passes through GetBibleInfo to its caller, and no BibleInfo
                // is produced.
                throw new System.ApplicationException(FileName + "Does not exist.");
            }

            // Each case matches one exact lower-case file stem by whole-string comparison, so
            // "kjv" and "kjv2000" are separate cases and a stem such as "kjv_1" matches none.
            // Every named case sets language, both names and description. Only some cases replace
            // the book names, the meta tag or the Asian flag; the rest keep the defaults above.
            switch (BibleFileNameWithoutPath)
            {
                // Arabic sets a UTF-8 meta tag but keeps the English book names and leaves the
                // Asian flag false.
                case "arabic":
                    language = LanguageType.Arabic;
                    bibleNameLong = "Arabic";
                    bibleNameShort = "Arabic";
                    description = "The King James Version translated into Arabic.";
                    metaLangTagToAdd = "<META HTTP-EQUIV='Content-Type' CONTENT='text/html; charset=utf-8'>";
                    break;
                // English cases such as this one set only language, names and description, and
                // rely on the defaults for everything else.
                case "asv":
                    language = LanguageType.English;
                    bibleNameLong = "American Standard Version 1901";
                    bibleNameShort = "ASV";
                    description = "The American Standard Version (ASV) of the Holy Bible was first published in 1901. It has earned the reputation of being the Rock of Biblical Honesty. Although the English used in the ASV is somewhat archaic, it isn't nearly as hard to understand as some passages of the King James Version of nearly 3 centuries earlier.";
                    break;
                case "basiceng":
                    language = LanguageType.English;
                    bibleNameLong = "Basic English";
                    bibleNameShort = "Basic";
                    description = "Using as few complex words as possible, the Basic English Bible is a translation aimed at young readers, or those with limited English skills.";
                    break;
                // One of the three cases that set isAsian. Its meta tag declares the Big5
                // character set.
                case "chinesebig5":
                    language = LanguageType.Chinese;
                    bibleNameLong = "Chinese KJV";
                    bibleNameShort = "Chinese";
                    metaLangTagToAdd = "<meta http-equiv='content-type' content='text/html; charset=big5'>";
                    isAsian = true;
                    description = "A Mandarin Chinese translation of the King James Version of the Bible.";
                    break;
                // This case and "dansk" further down both give the Danish language, the short name
                // "Danish" and the Danish book names; only the long name and description differ.
                case "danish":
                    language = LanguageType.Danish;
                    bibleNameLong = "Danish (Detta är Bibeln på danska 1933 dn1933)";
                    bibleNameShort = "Danish";
                    bookNames = Config.LongBookNames(LanguageType.Danish);
                    description = "A Danish translation of the Bible.";
                    break;
                case "darby":
                    language = LanguageType.English;
                    bibleNameLong = "Darby's Modern Translation";
                    bibleNameShort = "Darby";
                    description = "First published in 1890 by John Nelson Darby, an Anglo-Irish Bible teacher associated with the early years of the Plymouth Brethren. Darby also published translations of the Bible in French and German.";
                    break;
                // Here bookNames is assigned after description; the order of assignments inside a
                // case makes no difference, since each sets a different field.
                case "dutch":
                    language = LanguageType.Dutch;
                    bibleNameLong = "Dutch (Statenvertaling)";
                    bibleNameShort = "Dutch";
                    description = "The Statenvertaling ('translation of the States', or Authorized Version) was completed in 1637. Innovative about this reformatory bible translation was that it was translated directly from the most original sources available at the time - just like Luther's translation (1522-1534) and the King James Version (1611) - and not from the Vulgata. However, the influence of this Latin translation (382-405) is manifest, especially in the difficult parts.\r\nThe Statenvertaling was ordered by the States General at the Dordrecht synod (1618-1619). The six translators tried to remain as close as possible to the original texts; therefore the text is full of 'Hebraisms': text seeming Hebrew. \r\nThe Statenvertaling has had quite some impact on the Dutch language. It has been the authorative translation for most Dutch protestants since the 17th century, until a new translation was published in 1951-1952.";
                    bookNames = Config.LongBookNames(LanguageType.Dutch);
                    break;
                case "douayrheims":
                    language = LanguageType.English;
                    bibleNameLong = "Douay Rheims (Catholic) 1899";
                    bibleNameShort = "Douay Rheims";
                    description = "The Douai Bible, also known as the Rheims-Douai Bible or Douay-Rheims Bible, is a Roman Catholic translation of the Holy Bible from the Latin Vulgate into English. As such it is a translation of a translation of the Bible. Many highly-regarded translations of the Bible still use the Vulgate for consultation, especially in certain difficult Old Testament passages, but nearly all modern Bible versions go directly to the Hebrew and Greek Biblical texts for translation and not to a secondary version like the Vulgate. (The reason why the Douai translators went to the Vulgate instead is because they believed it was superior to the Hebrew and Greek Biblical texts--a belief which was common in their day, especially among Catholics, but which is no longer widely held.)";
                    break;
                // Sets the Finnish language but no book names, so a Finnish file keeps the English
                // book names loaded by default.
                case "finnish":
                    language = LanguageType.Finnish;
                    bibleNameLong = "Finnish (PYHŽ RAAMATTU 1938)";
                    bibleNameShort = "Finnish";
                    description = "A Finnish translation of the Bible.";
                    break;
                // Both French cases load the French book names, so only the names and description
                // tell the two apart.
                case "frenchdarby":
                    language = LanguageType.French;
                    bibleNameLong = "French (Darby)";
                    bibleNameShort = "French Darby";
                    bookNames = Config.LongBookNames(LanguageType.French);
                    description = "First published in 1890 in English by John Nelson Darby, an Anglo-Irish Bible teacher associated with the early years of the Plymouth Brethren. Darby also published translations of the Bible in French and German.";
                    break;
                case "frenchlsg":
                    language = LanguageType.French;
                    bibleNameLong = "French (Louis Segond LSG)";
                    bibleNameShort = "French LSG";
                    bookNames = Config.LongBookNames(LanguageType.French);
                    description = "Louis Segond (1810-1885) was a Swiss thelogian who translated the Bible in French from the original texts in Hebrew and Greek.\r\n\r\nThe translation of the Old Testament was published in 1871, followed by the New Testament in 1880. The text was then reviewed by experts. The result is the 1910 revision.";
                    break;
                case "geneva":
                    language = LanguageType.English;
                    bibleNameLong = "Geneva Translation";
                    bibleNameShort = "Geneva";
                    description = "The Geneva Bible was a Protestant translation of the Holy Bible into English. It has also been known as the Breeches Bible, after its rendering of Genesis 3:7, 'Then the eyes of them both were opened, and they knewe that they were naked, and they sewed figge tree leaues together, and made them selues breeches.' By contrast, the King James Version translates the Hebrew word 'chagor' in this verse as 'apron.'\r\n\r\nThis was the Bible read by William Shakespeare, by John Donne, and by John Bunyan, author of Pilgrim's Progress. It was the Bible that was brought to America on the Mayflower and used by Oliver Cromwell in the English Civil War. Because the language of the Geneva Bible was more forceful and vigorous, most readers preferred this version strongly over the Bishops' Bible, the translation authorised by the Church of England under Elizabeth I.";
                    break;
                case "german":
                    language = LanguageType.German;
                    bibleNameLong = "German (Elberfelder ELB)";
                    bibleNameShort = "German ELB";
                    bookNames = Config.LongBookNames(LanguageType.German);
                    description = "The German (Elberfelder ELB) translation.";
                    break;
                case "germanluther":
                    language = LanguageType.German;
                    bibleNameLong = "German (Luther)";
                    bibleNameShort = "German Luther";
                    bookNames = Config.LongBookNames(LanguageType.German);
                    description = "German Luther Bible - About Martin Luther: Martin Luther (originally Martin Luder or Martinus Luther) (November 10, 1483–February 18, 1546) was a German theologian and an Augustinian monk whose teachings inspired the Protestant Reformation and deeply influenced the doctrines of Lutheran, Protestant and other Christian traditions (a broad movement composed of many congregations and church bodies). His call to the Church to return to the teachings of the Bible resulted in the formation of new traditions within Christianity and his teachings undoubtedly impacted upon the Counter-Reformation in the Roman Catholic Church.";
                    break;
                // Shares LanguageType.HebrewGreek with "hebgrkeng" but sets no meta tag, so only
                // "hebgrkeng" of the two declares UTF-8.
                case "hebgrk":
                    language = LanguageType.HebrewGreek;
                    bibleNameLong = "Hebrew and Greek Original";
                    bibleNameShort = "Hbrw/Grk";
                    description = "The Hebrew and Greek Original Bible.";
                    break;
                // Gets the same language as "hebgrk" but adds a UTF-8 meta tag and keeps the
                // English book names.
                case "hebgrkeng":
                    language = LanguageType.HebrewGreek;
                    bibleNameLong = "Hebrew and Greek (Westcott-Hort) Transliterated";
                    bibleNameShort = "Hbrw/Grk Westcott";
                    metaLangTagToAdd = "<META HTTP-EQUIV='Content-Type' CONTENT='text/html; charset=utf-8'>";
                    description = "In 1881 two British scholars published a Greek New Testament which was based on the most ancient manuscripts then available. This text, by Brook Foss Westcott and Fenton John Anthony Hort, made several notable departures from the Greek text which King James translators used. For the most part, the Westcott-Hort text was a shorter New Testament. That's because the older manuscripts (MSS) which they used did not contain passages such as the longer ending of Mark's gospel or the story of the women caught in adultery. The Greek MSS which the King James translators followed included these and many other passages."; 
                    break;
                // Both Italian cases load the Italian book names and share the same short
                // description text.
                case "italian":
                    language = LanguageType.Italian;
                    bibleNameLong = "Italian (Conferenza Episcopale Italiana CEI)";
                    bibleNameShort = "Italian CEI";
                    bookNames = Config.LongBookNames(LanguageType.Italian);
                    description = "Italian Bible Translation.";
                    break;
                case "italianlnd":
                    language = LanguageType.Italian;
                    bibleNameLong = "Italian (La Nuova Diodati)";
                    bibleNameShort = "Italian LND";
                    bookNames = Config.LongBookNames(LanguageType.Italian);
                    description = "Italian Bible Translation.";
                    break;
                // "kjv", "kjv2000", "kjvupdated" and "kjvstrong" are separate keys; each needs its
                // exact stem, since case labels do not match by prefix.
                case "kjv":
                    language = LanguageType.English;
                    bibleNameLong = "King James 1611";
                    bibleNameShort = "KJV";
                    description = "The King James Version (KJV) is an English translation of the Holy Bible, commissioned for the benefit of the Church of England at the behest of King James I of England. First published in 1611, it has had a profound impact not only on most English translations that have followed it, but also on English literature as a whole. The works of famous authors such as John Bunyan, John Milton, Herman Melville, John Dryden, and William Wordsworth are replete with inspiration apparently derived from the King James Version. Bibles from the English Revised Version to the New American Standard Bible, the Revised Standard Version, and the New King James Version are revisions of its text; it has deeply influenced Bibles such as the New International Version that do not claim to be revisions of its text.";
                    break;
                case "kjv2000":
                    language = LanguageType.English;
                    bibleNameLong = "New Testament Only: King James 2000 Translation";
                    bibleNameShort = "KJV2K(NT)";
                    description = "A New Testament updated translation of the King James Version. Computers helped to translate the text.";
                    break;
                case "kjvupdated":
                    language = LanguageType.English;
                    bibleNameLong = "King James Updated";
                    bibleNameShort = "KJVUP";
                    description = "The King James Bible updated to modern English.";
                    break;
                case "kjvstrong":
                    language = LanguageType.English;
                    bibleNameLong = "King James with Strong's Numbers";
                    bibleNameShort = "KJV#";
                    description = "The King James Bible with Strong's numbers embedded as links.";
                    break;
                // Sets both a meta tag, declaring a Korean character set, and isAsian.
                case "korean":
                    language = LanguageType.Korean;
                    bibleNameLong = "Korean";
                    bibleNameShort = "Korean";
                    metaLangTagToAdd = "<meta http-equiv='content-type' content='text/html; charset=ks_c_5601-1987'>";
                    isAsian = true;
                    description = "A Korean Bible translation.";
                    break;
                case "latin":
                    language = LanguageType.Latin;
                    bibleNameLong = "Latin (Biblia Sacra Vulgata)";
                    bibleNameShort = "Latin";
                    description = "The Vulgate Bible is an early 5th century translation of the Bible into Latin made by St. Jerome on the orders of Pope Damasus I. It takes its name from the phrase versio vulgata, the common (i.e., popular) version (cf. Vulgar Latin), and was written in an everyday Latin used in conscious distinction to the elegant Ciceronian Latin of which Jerome was a master. The Vulgate was designed to be both more accurate and easier to understand than its predecessors. It was the first, and for many centuries the only, Christian Bible translation that translated the Old Testament directly from the Hebrew original rather than indirectly from the Greek Septuagint.";
                    break;
                case "mkjv":
                    language = LanguageType.English;
                    bibleNameLong = "Modern King James";
                    bibleNameShort = "MKJV";
                    description = "The King James Bible updated to modern English.";
                    break;
                case "norwegian":
                    language = LanguageType.Norwegian;
                    bibleNameLong = "Norwegian (Det Norsk Bibelselskap 1930 DNB1930";
                    bibleNameShort = "Norwegian";
                    bookNames = Config.LongBookNames(LanguageType.Norwegian);
                    description = "A Norwegian Bible translation (1930).";
                    break;
                case "portuguese":
                    language = LanguageType.Portuguese;
                    bibleNameLong = "Portuguese (João Ferreira de Almeida Atualizada)";
                    bibleNameShort = "Portuguese";                    
                    bookNames = Config.LongBookNames(LanguageType.Portuguese);
                    description = "A Portuguese Bible translation.";
                    break;
                // Sets a meta tag but not isAsian, so a meta tag and the Asian flag are chosen
                // independently; a tag alone does not mark a bible as Asian.
                case "russian":
                    language = LanguageType.Russian;
                    bibleNameLong = "Russian";
                    bibleNameShort = "Russian";
                    metaLangTagToAdd = "<meta http-equiv='content-type' content='text/html; charset=windows-1251'>";
                    description = "A Russian Bible translation.";
                    break;
                // The three Spanish cases each load the Spanish book names and differ only in
                // names and description. The names are stored exactly as written here.
                case "spanishrv":
                    language = LanguageType.Spanish;
                    bibleNameLong = "Spanish (Reina-Valera Antigua RVA 1569)";
                    bibleNameShort = "Spanish RVA 1602";
                    bookNames = Config.LongBookNames(LanguageType.Spanish);
                    description = "The Reina-Valera, published in 1569 and nicknamed the Bible of the Bear, was the first complete edition of the Bible in the Spanish language, published in Basel, Switzerland. Its translator was Casiodoro de Reina, an Independent Protestant.\r\n\r\nThis Bible, as central to the perception of the scriptures in Spanish as the King James Version in English, has undergone numerous revisions, the first of which took place in 1602 under the editorial eye of Cipriano de Valera. This edition was printed in Amsterdam. Next was the revision of 1862, followed by revisions in 1909, and 1960.\r\n\r\nThe same movement which promotes the use of the King James Bible in English over all other editions promotes the use of the Reina-Valera 1960 with respect to Spanish.";
                    break;
                case "spanishsev":
                    language = LanguageType.Spanish;
                    bibleNameLong = "Spanish (Sagradas Escrituras 1569)";
                    bibleNameShort = "Spanish SE";
                    bookNames = Config.LongBookNames(LanguageType.Spanish);
                    description = "The Spanish (Sagradas Escrituras 1569) Bible.";
                    break;
                case "spanishrsv":
                    language = LanguageType.Spanish;
                    bibleNameLong = "Spanish (Reina-Valera Antigua RSA 1605)";
                    bibleNameShort = "Spanish RVA 1605";
                    bookNames = Config.LongBookNames(LanguageType.Spanish);
                    description = "The Spanish (Reina-Valera Antigua RSA 1605) Bible.";
                    break;
                case "swedish":
                    language = LanguageType.Swedish;
                    bibleNameLong = "Swedish (Svenska 1917 SV1917)";
                    bibleNameShort = "Swedish";
                    bookNames = Config.LongBookNames(LanguageType.Swedish);
                    description = "A Swedish Bible translation.";
                    break;
                // The Thai meta string holds two meta elements, one for the character set and one
                // for the content language, kept in a single string; it is also one of the three
                // cases that set isAsian.
                case "thai":
                    language = LanguageType.Thai;
                    bibleNameLong = "KJV Thai";
                    bibleNameShort = "Thai";
                    metaLangTagToAdd = "<meta http-equiv='content-type' content='text/html; charset=windows-874'><meta http-equiv='Content-Language' content='en-us'>";
                    isAsian = true;
                    description = "A Thai Bible translation.";
                    break;
                case "webster":
                    language = LanguageType.English;
                    bibleNameLong = "Webster's Translation 1833";
                    bibleNameShort = "Webster";
                    description = "Noah Webster's 1833 limited revision of the King James Bible focused mainly on replacing archaic words.";
                    break;
                case "weymouth":
                    language = LanguageType.English;
                    bibleNameLong = "Weymouth NT Translation";
                    bibleNameShort = "Weymouth NT";
                    description = "'The Resultant Greek Testament' by Richard Francis Weymouth; edited and partly revised by Ernest Hampden-Cook";
                    break;
                case "worldeng":
                    language = LanguageType.English;
                    bibleNameLong = "World English Bible";
                    bibleNameShort = "World EB";
                    description = "The World English Bible (also known as WEB) is a public domain translation of the Bible that is currently in draft form. It is based on the 1901 American Standard Version, the Greek Majority Text, and the Hebrew Biblia Hebraica Stuttgartensia.\r\n\r\nWork on the World English Bible began in 1997 and was known as the American Standard Version 1997. The World English Bible project was started to produce a modern English Bible version that is not copyrighted, doesn't use archaic English (such as the KJV), or isn't translated in Basic English (such as the Bible In Basic English). The World English Bible follows the American Standard Version's unusual decision to translate the Tetragrammaton, but updates Jehovah to be Yahweh.";
                    break;
                case "ylt":
                    language = LanguageType.English;
                    bibleNameLong = "Young's Literal Translation";
                    bibleNameShort = "YLT";
                    description = "Young's Literal Translation is a translation of the Bible into English. The translation was made by Robert Young, author of Young's Analytical Concordance to the Bible and Concise Critical Comments on the New Testament, in 1862. Young produced 'Revised Versions' of the translation in 1887 and 1898.";
                    break;
                // Maori, Hungarian, Haitian Creole, Cebuano and Bulgarian set their own language
                // value but keep the English book names, since none of these cases assigns
                // bookNames.
                case "maori":
                    language = LanguageType.Maori;
                    bibleNameLong = "Maori KJV";
                    bibleNameShort = "Maori";
                    description = "A Maori Bible translation.";
                    break;
                // Both Indonesian cases, with stems containing an underscore, load the Indonesian
                // book names.
                case "indonesian_tl":
                    language = LanguageType.Indonesian;
                    bibleNameLong = "Indonesian (Terjemahan Lama)";
                    bibleNameShort = "INDO TL";
                    bookNames = Config.LongBookNames(LanguageType.Indonesian);
                    description = "An Indonesian Bible translation.";
                    break;
                case "indonesian_tb":
                    language = LanguageType.Indonesian;
                    bibleNameLong = "Indonesian (Terjemahan Baru)";
                    bibleNameShort = "INDO TB";
                    bookNames = Config.LongBookNames(LanguageType.Indonesian);
                    description = "An Indonesian Bible translation.";
                    break;
                case "hungarian":
                    language = LanguageType.Hungarian;
                    bibleNameLong = "Hungarian";
                    bibleNameShort = "Hungarian";
                    description = "An Hungarian Bible translation.";
                    break;
                case "haitian_creole":
                    language = LanguageType.Haitian_Creole;
                    bibleNameLong = "Haitian Creole";
                    bibleNameShort = "Creole";
                    description = "An Haitian Creole Bible translation.";
                    break;
                // Gives the same language, short name and book names as the "danish" case, so two
                // files with these stems appear under the same short name.
                case "dansk":
                    language = LanguageType.Danish;
                    bibleNameLong = "Danish 1933";
                    bibleNameShort = "Danish";
                    bookNames = Config.LongBookNames(LanguageType.Danish);
                    description = "An Danish Bible translation.";
                    break;
                case "cebuano":
                    language = LanguageType.Cebuano;
                    bibleNameLong = "Cebuano (Visayas and Mindanao Islands)";
                    bibleNameShort = "Cebuano";
                    description = "An Cebuano Bible translation.";
                    break;
                case "bulgarian":
                    language = LanguageType.Bulgarian;
                    bibleNameLong = "Bulgarian";
                    bibleNameShort = "Bulgarian";
                    description = "An Bulgarian Bible translation.";
                    break;
                // Here bookNames is assigned after description, unlike most cases; the result is
                // the same, since each line sets a different field.
                case "afrikaans":
                    language = LanguageType.Afrikaans;
                    bibleNameLong = "Afrikaans";
                    bibleNameShort = "Afrikaans";
                    description = "An Afrikaans Bible translation.";
                    bookNames = Config.LongBookNames(LanguageType.Afrikaans);
                    break;
                case "nrsv":
                    language = LanguageType.English;
                    bibleNameLong = "New Revised Standard Version";
                    bibleNameShort = "NRSV";
                    description = "# The NRSV Bible Translation Committee consists of thirty men and women who are among the top scholars in America today. They come from Protestant denominations, the Roman Catholic church, and the Greek Orthodox Church. The committee also includes a Jewish scholar.\r\nStanding in the tradition of the RSV, which was the only major English translation that included both the standard Protestant canon and the books that are traditionally used by Roman Catholic and Orthodox Christians (the so-called 'Apocryphal' or 'Deuterocanonical' books), the NRSV is available in three formats: a standard edition with or without the Apocrypha, a Roman Catholic Edition, which has the so-called 'Apocryphal' or 'Deuterocanonical' books in the Roman Catholic canonical order, and The Common Bible, which includes all books that belong to the Protestant, Roman Catholic, and Orthodox canons.";
                    break;
                case "tmb":
                    language = LanguageType.English;
                    bibleNameLong = "Third Millennium Bible";
                    bibleNameShort = "TMB";
                    description = "The Third Millennium Bible® (TMB®), New Authorized VersionTM, is an updating of the full and complete text of the Authorized (King James) Version of the Holy Bible, first published in A.D. 1611.\r\n\r\nIt is not a new translation, but a careful updating to eliminate obsolete words and archaic spelling by reference to the most complete and definitive modern American dictionary, the Webster's New International Dictionary, Second Edition, unabridged. ";
                    break;
                // Sets description to the empty string explicitly, which gives the same result as
                // the default case's unset description.
                case "nlt":
                    language = LanguageType.English;
                    bibleNameLong = "New Living Translation";
                    bibleNameShort = "NLT";
                    description = "";
                    break;
                case "nlb":
                    language = LanguageType.English;
                    bibleNameLong = "New Life Bible";
                    bibleNameShort = "NLB";
                    description = " The NEW LIFE Bible is a version that is ideal for those learning English as a Second Language (ESL) to get started on.";
                    break;
                case "niv":
                    language = LanguageType.English;
                    bibleNameLong = "New International Version";
                    bibleNameShort = "NIV";
                    description = "The complete translation was first published in 1978 and revised in 1984. The translation work was done under the auspices of the International Bible Society and Zondervan Publishing House.\r\n\r\nThe translation took more than ten years and involved 100 scholars from the USA, Canada, the United Kingdom, Australia, New Zealand, and South Africa. The range of theologians includes over 20 different Protestant denominations such as Baptists, Evangelicals, Methodists, and many more. It did not include non-Protestants.";
                    break;
                case "nasb":
                    language = LanguageType.English;
                    bibleNameLong = "New American Standard Bible";
                    bibleNameShort = "NASB";
                    description = "While preserving the literal accuracy of the 1901 ASV, the NASB has sought to render grammar and terminology in contemporary English. Special attention has been given to the rendering of verb tenses to give the English reader a rendering as close as possible to the sense of the original Greek and Hebrew texts. In 1995, the text of the NASB was updated for greater understanding and smoother reading.";
                    break;
                // Reached for any stem not listed above. It doesn't touch description, the meta
                // tag, the Asian flag or the book names, so these keep the defaults assigned
                // before the file check: empty, empty, false and the English names.
                default:
                    language = LanguageType.English;
                    bibleNameLong = "Bible";
                    bibleNameShort = "Bible";
                    break;
            }
        }

        /// <summary>
        /// Each property returns the field set in the constructor. There are no setters and no
        /// method here changes a field, so a BibleInfo keeps the same values for its whole
        /// lifetime.
        /// </summary>
        public LanguageType Language
        {
            get { return language; }
        }
        /// <summary>
        /// Never null, since the constructor initialises it to the empty string before the switch,
        /// and every case that assigns it uses a string literal.
        /// </summary>
        public string Description
        {
            get { return description; }
        }
        public string BibleNameLong
        {
            get { return bibleNameLong; }
        }
        /// <summary>
        /// The same short name can come from different files, as with "danish" and "dansk", so it
        /// cannot tell one file from another.
        /// </summary>
        public string BibleNameShort
        {
            get { return bibleNameShort; }
        }
        /// <summary>
        /// Returns the empty string, not null, when no tag applies, since the field is initialised
        /// to empty and only six cases replace it.
        /// </summary>
        public string MetaLangTagToAdd
        {
            get { return metaLangTagToAdd; }
        }
        /// <summary>
        /// True only when the file stem was "chinesebig5", "korean" or "thai"; any other stem,
        /// known or not, gives false.
        /// </summary>
        public bool IsAsian
        {
            get { return isAsian; }
        }

        /// <summary>
        /// Get properties of a bible
        /// </summary>
        /// <param name="FileName">The bible/pathname</param>
        public static BibleInfo GetBibleInfo(string FileName)
        {
            // Each call builds a new instance, repeating the file check and the switch; nothing is
            // cached, so two calls for one file return separate objects with the same values, and
            // a missing file throws on every call.
            return new BibleInfo(FileName);
        }
    }
}
