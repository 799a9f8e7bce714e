/*
 * Maps a pair of code strings, a company code sirketkod and an endorsement code zKodu, to one of
 * the endorsement category numbers listed in the comment below. It does this with a fixed table of
 * nested switches: first on sirketkod, then on zKodu. ZeyilTipi.Zeyil is static and touches no
 * fields, so calls can come in any order and each call returns its own new two-element string
 * array. A pair the table does not list, or a null argument, leaves both elements null, so callers
 * must test for null before parsing. The nested ZeyilTuru enum names the same numbers by position,
 * but the method never uses it.
 */
namespace BeltaVik
{
    /// <summary>
    /// Holds only the static lookup method and a nested enum. It has no fields, so an instance
    /// carries no data and the table cannot be changed at run time.
    /// </summary>
    public class ZeyilTipi
    {
        // zeyil kodları
        // tahakkuk = 0
        // öncesiz primsiz(asıl poliçeyle aynı başlangıç bitiş) tahakkuk = 1
        // satis iptalleri = 2
        // plaka zeyili 3
        // teminat artisi 4
        // teminat azalisi 5
        // sigortali istegiyle iptal =6
        // tahsilattan iptal = 7
        // fork = 8


        public static string[] Zeyil(string zKodu, string sirketkod)
        {
            // The result always has length 2 and is created new on every call, so callers may
            // change it freely. String array elements start as null. An unmatched pair therefore
            // returns two nulls instead of throwing; for example, Zeyil("0000000120", "9999")
            // returns [null, null] because no company case is "9999".
            string[] s = new string[2];

            {


                // Both levels compare by exact, case-sensitive string equality, with no trimming,
                // padding or case folding, so " 1012" or "1115b" match nothing. A null sirketkod
                // or zKodu also matches no label and does not throw. Neither switch has a default
                // branch, so unmatched input always returns the untouched array.
                switch (sirketkod)
                {
                    // For 1012 the table yields only 0, 1, 2 and 3; no zKodu under this company
                    // gives 4, 5 or 8.
                    case "1012":
                        switch (zKodu)
                        {
                            // This is the only label anywhere in the table that sets s[0] to 0, so
                            // category 0 cannot come back for any other company.
                            case "0000000000":
                                // Every category is an int turned into text with ToString, so s[0]
                                // holds a single decimal digit such as "0" or "8". Callers can
                                // read it back with int.Parse, or cast it to ZeyilTuru.
                                s[0] = 0.ToString();
                                // Every matched branch in the table sets s[1] to the literal
                                // "False", so its text never tells codes apart. Only whether it is
                                // null shows that a match happened.
                                s[1] = "False";
                                break;
                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            case "0000000011":
                            case "0000070957":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;
                            // This label has its own section but gives the same 3 as the group
                            // just above it, so moving it into that group would not change any
                            // output.
                            case "0000070960":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;
                            case "0000070955":
                            case "0000070971":
                            case "0000071920":
                            case "0000071911":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            case "0000070959":
                            case "0000080125":
                            case "0000000439":
                                s[0] = 2.ToString();
                                s[1] = "False";
                                break;
                        }
                        // Each company section must end with break because C# does not allow
                        // falling from one non-empty switch section into the next. Without it the
                        // file would not compile.
                        break;

                    // For 1013 the table yields 1, 3, 4 and 8; it has no 2 and no 0.
                    case "1013":
                        switch (zKodu)
                        {

                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";

                                break;

                            // These six labels give 8. The same result is reached again through
                            // the second 8 group further down this company's table.
                            case "0000080961":
                            case "0000080900":
                            case "0000080953":
                            case "0000080920":
                            case "0000080123":
                            case "0000465456":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;
                            case "0000000011":
                            case "0000081956":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;
                            // 0000000127 and 0000000101 each have their own section, but both give
                            // 1, the same as the large group below, so the split does not affect
                            // the result.
                            case "0000000127":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            case "0000000101":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            case "0000081155":
                            case "0000080922":
                            case "0000082566":
                            case "0000081150":
                            case "0000080954":
                            case "0000081165":
                            case "0000435456":
                            case "0000022123":
                            case "0000081158":
                            case "0000082097":
                            case "0000082591":
                            case "0000082670":
                            case "0000082685":
                            case "0000081500":
                            case "0000081501":
                            case "0000081958":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            // Labels in this group give 4. One of them, 0000081250, is also the
                            // left half of a combined label further down that gives a different
                            // category.
                            case "0000081250":
                            case "0000081151":
                            case "0000081152":
                            case "0000081052":
                            case "0000082593":
                            case "0000081156":
                            case "0000081164":
                            case "0000082650":
                            case "0000081258":
                            case "0000081351":
                            case "0000081450":
                            case "0000081951":
                            case "0000081957":
                                s[0] = 4.ToString();
                                s[1] = "False";
                                break;
                            case "0000082091":
                            case "0000082095":
                            case "0000082598":
                            // Combined labels are matched as one whole string; the method never
                            // splits on the hyphen. Passing "0000081250-81151" gives 8. Passing
                            // only "0000081250" lands in the group above and gives 4.
                            case "0000081250-81151":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;
                        }
                        // Ends the 1013 table. A zKodu not listed above returns nulls even if
                        // another company lists it.
                        break;

                    // For 1011 the table yields 1, 3, 4 and 8, and most of its labels fall in the
                    // final 8 group.
                    case "1011":
                        switch (zKodu)
                        {

                            case "0000000120":
                            case "0000030121":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000030123":
                            case "0000030920":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;
                            // 0000000011 gives 3 here and under most companies. Under 1031 the
                            // same code gives 1, and 1032, 1048 and 1051 do not list it at all, so
                            // there it returns nulls.
                            case "0000000011":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;

                            case "0000000127":
                                s[0] = 1.ToString();
                                s[1] = "False"; 
                                break;

                            // 0000081957 gives 1 under 1011 but 4 under 1013, so the company
                            // chosen in the outer switch decides the category even for the same
                            // zKodu.
                            case "0000022122":
                            case "0000020122":
                            case "0000290122":
                            case "0000020905":
                            case "0000030922":
                            case "0000040953":
                            case "0000081957":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            case "0000030907":
                            case "0000030951":
                            case "0000030957":
                                s[0] = 4.ToString();
                                s[1] = "False";
                                break;
                            case "0000030125":
                            case "0000030325":
                            case "0000030371":
                            case "0000030377":
                            case "0000030680":
                            case "0000030900":
                            case "0000030906":
                            case "0000030921":
                            case "0000030950":
                            case "0000030956":
                            case "0000030971":
                            case "0000030651":
                            case "0000030655":
                            case "0000030657":
                            case "0000030656":
                            case "0000030674":
                            case "0000030961":
                            case "0000030972":
                            // A part of a combined label can map elsewhere when it stands alone.
                            // For example, "0000020122" alone gives 1 in the group above, while
                            // "0000030680-020122" gives 8 here. "0000030680" alone is in this same
                            // group and also gives 8.
                            case "0000030680-020122":
                            case "0000030680-030121":
                            case "0000040125":
                            case "0000040325":
                            case "0000040371":
                            case "0000040377":
                            case "0000040621":
                            case "0000040656":
                            case "0000040657":
                            case "0000040674":
                            case "0000040680":
                            case "0000040900":
                            case "0000040906":
                            case "0000040950":
                            case "0000040956":
                            case "0000040961":
                            case "0000040971":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;
                        }

                        break;



                    // For 1014 the table yields 1, 2, 3, 4 and 8.
                    case "1014":
                        switch (zKodu)
                        {
                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000000011":
                            case "0000070950":
                            case "0000000458":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;

                            case "0000000127":
                            case "0000030121":
                            case "0000220123":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000070122":
                            case "0000070905":
                            // 0000070957 gives 1 here, 3 under 1012 and 4 under 1115. This is why
                            // the company switch must come first: a flat lookup on zKodu alone
                            // could not return all three.
                            case "0000070957":
                            case "0000080120":
                            case "0000080951":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000070920":
                            case "0000080113":
                            case "0000080123":
                                s[0] = 2.ToString();
                                s[1] = "False";
                                break;

                            case "0000070907":
                            case "0000070951":
                            case "0000070958":
                            case "0000080907":
                            case "0000080950":
                            case "0000080956":
                            case "0000080953":
                            // This combined label gives 4. Its left part, 0000080956, is listed
                            // just above with the same result, while its right part, 0000080951,
                            // gives 1 in the earlier group.
                            case "0000080956-080951":
                                s[0] = 4.ToString();
                                s[1] = "False";
                                break;

                            case "0000070125":
                            case "0000070325":
                            case "0000070371":
                            case "0000070377":
                            case "0000070620":
                            case "0000070651":
                            case "0000070655":
                            case "0000070680":
                            case "0000070900":
                            case "0000070906":
                            case "0000070921":
                            case "0000070956":
                            case "0000070967":
                            case "0000070971":
                            case "0000080125":
                            case "0000080180":
                            case "0000080371":
                            case "0000080620":
                            case "0000080656":
                            case "0000080657":
                            case "0000080674":
                            case "0000080680":
                            case "0000080900":
                            case "0000080906":
                            case "0000080921":

                            // Stacked labels may have blank lines between them without ending the
                            // section. "0000080950-030121" gives 8 here, while "0000080950" alone
                            // gives 4 in the group above.
                            case "0000080950-030121":
                            case "0000080971":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;
                        }
                        break;
                    // 1031 has the largest table and yields 1, 3, 4, 5 and 8. It is the only
                    // company whose table can produce 5.
                    case "1031":
                        switch (zKodu)
                        {

                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000020951":
                            case "0000290468":
                            case "0000000480":
                            case "0000000468":
                            case "0000089923":
                            case "0000040904":
                            case "0000011014":
                            case "0000030454":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;

                            // Unlike every other company that lists 0000000011, 1031 maps it to 1
                            // instead of 3.
                            case "0000000011":
                            case "0000030467":
                            case "0000022127":
                            case "0000040955":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000000127":
                            case "0000030957":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000031951":
                            case "0000021957":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000030125":
                            case "0000030867":
                            case "0000071439":
                            case "0000071902":
                            case "0000071909":
                            case "0000021923":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            // The labels before and after the blank lines form one stacked
                            // section. Every label from 0000071900 through 0000100922 therefore
                            // gives 1.
                            case "0000071900":
                            case "0000010325":
                            case "0000010906":
                            case "0000031952":


                            case "0000031916":
                            case "0000031920":
                            case "0000031922":
                            case "0000031924":
                            case "0000031926":
                            case "0000031962":
                            case "0000100957":
                            case "0000101940":
                            case "0000101942":
                            case "0000101952":
                            case "0000100953":
                            case "0000100977":
                            case "0000101944":
                            case "0000101925":
                            case "0000100922":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            case "0000100950":
                            case "0000030956":
                            case "0000031961":
                            case "0000031971":
                            case "0000020325":
                            case "0000020906":
                            case "0000020460":
                            case "0000020941":
                            case "0000020971":
                            case "0000100300":
                            case "0000030100":
                            case "0000030453":
                            case "0000030120":
                                s[0] = 4.ToString();
                                s[1] = "False";
                                break;

                            // 0000000439 gives 1 for 1031, while 1012, 1030, 1032, 1115 and 1115B
                            // map it to 2 and 1047 maps it to 3.
                            case "0000000439":
                            case "0000030464":
                            case "0000070959":
                            case "0000030418":
                            case "0000000128":
                            case "0000070128":
                            case "0000080918":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            // These labels fall through the blank lines into the section that ends
                            // at 0000031927. All of them give 5, and they are the only 5s in the
                            // whole table.
                            case "0000030700":
                            case "0000030352":
                            case "0000030327":
                            case "0000030373":
                            case "0000030372":
                            case "0000030374":
                            case "0000030376":
                            case "0000030378":


                            case "0000031906":
                            case "0000031921":
                            case "0000031923":
                            case "0000031925":
                            case "0000031927":
                                s[0] = 5.ToString();
                                s[1] = "False";
                                break;

                            // Both "0000030125-031916" and "0000030125-431916" give 8. Yet
                            // "0000030125" alone gives 1 in the earlier group, and "0000031916"
                            // alone also gives 1, so a combined code is never the sum of its
                            // parts.
                            case "0000030125-031916":

                            case "0000030125-431916":
                            case "0000070125-071906":
                            case "0000100500":
                            case "0000020125":
                            case "0000020100":
                            case "0000100308":
                            case "0000100302":
                            case "0000101928":
                            case "0000101952-805900":
                            case "0000101900":
                            case "0000030351":
                            case "0000030371":
                            case "0000030375":
                            case "0000030377":
                            case "0000010200":
                            case "0000100301":
                            case "0000101911":
                            case "0000100307":
                            case "0000100402":
                            case "0000030128":
                            case "0000030283":
                            case "0000030177":
                            case "0000022121":
                            case "0000022124":
                            case "0000030126":
                            case "0000100350":
                            // "0000100300-020941" gives 8, while "0000100300" alone and
                            // "0000020941" alone each give 4 in the group above.
                            case "0000100300-020941":
                            case "0000100300-020125":
                            case "0000030100-030460":
                            case "0000030100-030465":
                            case "0000020120":
                            case "0000031900":
                            case "0000100300-031900":
                            case "0000100538":
                            case "0000101922":
                            case "0000101938":
                            case "0000030120-030125":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;

                        }


                        // Ends the 1031 table. Any zKodu not listed for this company falls out
                        // here with both elements null.
                        break;

                    // For 1030 the table yields 1, 2, 3, 4 and 8.
                    case "1030":
                        switch (zKodu)
                        {
                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000000011":
                            case "0000455456":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;

                            case "0000075456":
                            case "0000070128":
                            case "0000500458":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000080953":
                            case "0000080954":
                            case "0000400458":
                            case "0000000420":
                            case "0000000439":
                            case "0000900458":
                                s[0] = 2.ToString();
                                s[1] = "False";
                                break;

                            // 0000085456 has its own section but gives 3, the same as the group
                            // with 0000000011 above.
                            case "0000085456":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;

                            // "0000080956-080951" gives 4, as do "0000080956" and "0000080951"
                            // alone in this same group. Here the combined label and its parts
                            // agree.
                            case "0000080951":
                            case "0000080957":
                            case "0000410458":
                            case "0000000457":
                            case "0000080956-080951":
                            case "0000080956":
                                s[0] = 4.ToString();
                                s[1] = "False";
                                break;

                            case "0000080371":
                            case "0000430458":
                            case "0000390458":
                            case "0000300458":
                            case "0000310458":
                            case "0000200455":
                            case "0000540458":
                            case "0000350458":
                            case "0000080125":
                            case "0000080325":
                            case "0000080906":
                            case "0000080971":
                            case "0000100458":
                            case "0000200458":
                            case "0000320458":
                            case "0000210458":
                            case "0000620458":
                            case "0000630458":
                            case "0000600458":
                            case "0000640458":
                            case "0000360458":
                            case "0000080900":
                            case "0000080673":
                            case "0000080672":
                            case "0000080674":
                            case "0000080680":
                            case "0000080961":
                            case "0000080967":
                            case "0000080977":
                            // "0000410458-080951" gives 8, while "0000410458" alone gives 4 in the
                            // group above.
                            case "0000410458-080951":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;

                        }
                        break;
                    // For 1032 the table yields 1, 2, 3, 4 and 8. It does not list 0000000011, so
                    // that code returns nulls for this company.
                    case "1032":
                        switch (zKodu)
                        {
                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            // Same result as the single label above it; the two sections could be
                            // merged without changing output.
                            case "0000101501":
                            case "0000000127":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000000439":
                                s[0] = 2.ToString();
                                s[1] = "False";
                                break;


                            case "0000070101":
                            case "0000070351":
                            case "0000070377":
                            case "0000070425":
                            case "0000489923":
                            case "0000000452":
                            case "0000099923":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;

                            case "0000060128":
                            case "0000060951":
                                s[0] = 4.ToString();
                                s[1] = "False";
                                break;

                            // 0000060301 and 0000060351 stack across the blank line with
                            // 0000060100, so all three give 8.
                            case "0000060301":
                            case "0000060351":

                            case "0000060100":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;

                        }
                        break;

                    // 1048 lists only four codes, giving 1, 4 and 8. Every other zKodu returns
                    // nulls for this company.
                    case "1048":
                        switch (zKodu)
                        {
                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;
                            case "0000070128":
                                s[0] = 4.ToString();
                                s[1] = "False";
                                break;

                            // 0000000458 gives 8 for 1048 but 3 for 1014 and 1047, another case
                            // where one zKodu differs by company.
                            case "0000000458":
                            case "0000440458":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;
                        }
                        break;

                    // 1051 lists eleven codes and yields 1, 2, 3, 4 and 8, each of 2, 3 and 4
                    // coming from one label only.
                    case "1051":
                        switch (zKodu)
                        {
                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";

                                break;

                            case "0000000128":
                                s[0] = 4.ToString();
                                s[1] = "False";

                                break;

                            case "0000020458":
                                s[0] = 3.ToString();
                                s[1] = "False";

                                break;

                            case "0000020457":
                                s[0] = 2.ToString();
                                s[1] = "False";

                                break;

                            case "0000030120":
                            case "0000030121":
                            case "0000030125":
                            case "0000030308":
                            case "0000030453":
                            case "0000030452":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;

                        }
                        break;

                    // 1047 yields only 1 and 3. No code under this company gives 2, 4 or 8.
                    case "1047":
                        switch (zKodu)
                        {
                            case "0000000120":
                            case "0000000127":
                                s[0] = 1.ToString();
                                s[1] = "False";

                                break;

                            // This group mixes 0000000011 with ten other codes. All of them give
                            // 3.
                            case "0000000011":
                            case "0000050120":
                            case "0000000439":
                            case "0000050125":
                            case "0000060120":
                            case "0000060958":
                            case "0000070958":
                            case "0000060125":
                            case "0000070128":
                            case "0000000458":
                                s[0] = 3.ToString();
                                s[1] = "False";

                                break;
                        }
                        break;

                    // For 1049 the table yields 1, 2, 3, 4 and 8.
                    case "1049":
                        switch (zKodu)
                        {
                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";

                                break;

                            case "0000000011":
                            case "0000090125":
                                s[0] = 3.ToString();
                                s[1] = "False";

                                break;

                            case "0000000468":
                            case "0000051923":
                            case "0000061923":
                            case "0000051957":
                            case "0000081900":
                            case "0000080125":
                            case "0000090101":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000050950":
                            case "0000083554":
                            case "0000060453":
                            case "0000070956":
                            case "0000060452":
                                s[0] = 2.ToString();
                                s[1] = "False";

                                break;

                            case "0000050907":
                            case "0000100120":
                            case "0000110120":
                            case "0000120120":
                                s[0] = 4.ToString();
                                s[1] = "False";

                                break;

                            // 0000050120 has its own section giving 3, the same as the group with
                            // 0000000011 above. Under 1047 the same code also gives 3.
                            case "0000050120":
                                s[0] = 3.ToString();
                                s[1] = "False";

                                break;

                            case "0000050925":
                            case "0000080300":
                            case "0000080907":
                            case "0000080251":
                            case "0000070452":
                            case "0000080554":
                            case "0000070451":
                            case "0000990128":
                            case "0000990120":
                            case "0000990125":
                                s[0] = 8.ToString();
                                s[1] = "False";

                                break;
                        }
                        break;


                    // For 1115 the table yields 1, 2, 3, 4 and 8. The next company case, "1115B",
                    // is a separate string, not a variant of this one.
                    case "1115":
                        switch (zKodu)
                        {
                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000000011":
                            case "0000070958":
                            case "0000080127":
                            case "0000080457":
                            case "0000080458":
                            case "0000070128":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;

                            case "0000000127":
                            case "0000030457":
                            case "0000022125":
                            case "0000030123":
                            case "0000080125":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000000439":
                            case "0000020459":
                            case "0000080953":
                            case "0000070909":
                            case "0000070908":
                            case "0000080958":
                                s[0] = 2.ToString();
                                s[1] = "False";
                                break;

                            case "0000070125":
                            case "0000070325":
                            case "0000070457":
                            case "0000070453":
                            case "0000070454":
                            case "0000070455":
                            case "0000070680":
                            case "0000070900":
                            case "0000070906":
                            case "0000070957":
                            case "0000070974":
                            case "0000070961":
                            case "0000070151":
                            case "0000070452":
                            case "0000070451":
                            case "0000070371":
                            case "0000080139":
                            // "0000080957-070958" gives 4, while "0000080957" alone gives 8 in the
                            // next group and "0000070958" alone gives 3 in the first group.
                            case "0000080957-070958":
                                s[0] = 4.ToString();
                                s[1] = "False";
                                break;

                            // This combined-label group gives 8 and also holds plain codes such as
                            // 0000080900, which give 8 under 1013, 1014 and 1030 too.
                            case "0000070125-050459":
                            case "0000070130":
                            case "0000070151-700074":
                            case "0000070462":
                            case "0000080620":
                            case "0000080651":
                            case "0000080655":
                            case "0000080656":
                            case "0000080657":
                            case "0000080674":
                            case "0000080681":
                            case "0000080900":
                            case "0000080906":
                            case "0000080954":
                            case "0000080956":
                            case "0000080957":
                            case "0000080982":
                            case "0000080983":
                            case "0000080324":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;

                        }


                        break;

                    // Matched only by the exact string "1115B"; nothing falls back to the "1115"
                    // table. For example, 0000070125 gives 4 with "1115" but returns nulls with
                    // "1115B", because only "1115" lists that code.
                    case "1115B":
                        switch (zKodu)
                        {
                            case "0000000120":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000000011":
                            case "0000080956":
                            case "0000000128":
                                s[0] = 3.ToString();
                                s[1] = "False";
                                break;

                            case "0000000127":
                            case "0000040470":
                            case "0000071956":
                            case "0000022129":
                            case "0000070958":
                            case "0000081900":
                            case "0000080120":
                            case "0000031953":
                            case "0000071901":
                            case "0000082128":
                            case "0000080127":
                                s[0] = 1.ToString();
                                s[1] = "False";
                                break;

                            case "0000000439":
                            case "0000070470":
                            case "0000090958":
                                s[0] = 2.ToString();
                                s[1] = "False";
                                break;

                            case "0000032128":
                            case "0000071902":
                                s[0] = 4.ToString();
                                s[1] = "False";
                                break;

                            // Labels here give 8. Several have parts that map elsewhere on their
                            // own: "0000071902" alone gives 4 in the group above.
                            case "0000071902-020129":
                            case "0000072128-022128":
                            case "0000072902":
                            case "0000070120":
                            case "0000080953":
                            case "0000080956-080160":
                            case "0000090903":
                            case "0000070304":
                            case "0000071952-040470":
                            case "0000041902-044128":
                            case "0000042902-041902":
                            case "0000042902-044128":
                            case "0000000331":
                            case "0000000380":
                            case "0000071931-030464":
                                s[0] = 8.ToString();
                                s[1] = "False";
                                break;

                        }

                        // Ends the last company section. Any sirketkod other than the thirteen
                        // listed falls past the outer switch with both elements still null.
                        break;
                }

                // Returns the array created at the start. In it, either both elements were set by
                // one matching label, or neither was.
                return s;
            }
        }

        /// <summary>
        /// Members take the default values 0 to 8 in order. For 0 through 7 these match the numbers
        /// in the code list at the top of the class. Position 8 is Iptal. To get a member, a caller
        /// must parse s[0] and cast it; for example, "4" becomes TeminatArtisi.
        /// </summary>
        public enum ZeyilTuru
        {
            /// <summary>
            /// As the first member, Tahakkuk is 0. It is also the value of default(ZeyilTuru), so
            /// an uninitialised field reads as Tahakkuk.
            /// </summary>
            Tahakkuk,
            Primsiz,
            Satisİptal,
            Plaka,
            TeminatArtisi,
            TeminatAzalisi,
            /// <summary>
            /// No branch of Zeyil sets 6 or 7, so SigortalıIstegiIptal and TahsilattanIptal are
            /// never produced by the table. The same is true of TeminatAzalisi outside company
            /// 1031.
            /// </summary>
            SigortalıIstegiIptal,
            TahsilattanIptal,
            /// <summary>
            /// Value 8 is the number Zeyil writes for the largest groups in most company tables, so
            /// parsing those results and casting them yields this member.
            /// </summary>
            Iptal
        }
    }
}
