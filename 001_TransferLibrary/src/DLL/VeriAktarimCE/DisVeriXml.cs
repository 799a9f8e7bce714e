
namespace TransferLibrary
{
    public partial class DisVeriXml
    {
        private string GetCodeText(string c)
        {
            string e =  ( "");
            if (c == dz.ctf(- 1751805297))
                e =  (dz.ctf(- 1751823439));
            else if (c == dz.ctf(- 1751805312))
                e =  (dz.ctf(- 1751823805));
            else if (c == dz.ctf(- 1751814483))
                e =  (dz.ctf(- 1751823805));
            else if (c == dz.ctf(- 1751805287))
                e =  (dz.ctf(- 1751823645));
            else if (c == dz.ctf(- 1751814804))
                e =  (dz.ctf(- 1751823623));
            else if (c == dz.ctf(- 1751818114))
                e =  (dz.ctf(- 1751823665));
            else if (c == dz.ctf(- 1751805211))
                e =  (dz.ctf(- 1751823451));
            else if (c == dz.ctf(- 1751805196))
                e =  (dz.ctf(- 1751823653));
            else if (c == dz.ctf(- 1751805237))
                e =  (dz.ctf(- 1751823663));
            else if (c == dz.ctf(- 1751805224))
                e =  (dz.ctf(- 1751823663));
            else if (c == dz.ctf(- 1751805396))
                e =  (dz.ctf(- 1751823663));
            else if (c == dz.ctf(- 1751805384))
                e =  (dz.ctf(- 1751823423));
            else if (c == dz.ctf(- 1751818160))
                e =  (dz.ctf(- 1751823469));
            else if (c == dz.ctf(- 1751805433))
                e =  (dz.ctf(- 1751823833));
            else if (c == dz.ctf(- 1751805418))
                e =  (dz.ctf(- 1751823833));
            else if (c == dz.ctf(- 1751805343))
                e =  (dz.ctf(- 1751823481));
            else if (c == dz.ctf(- 1751818133))
                e =  (dz.ctf(- 1751823811));
            else if (c == dz.ctf(- 1751805362))
                e =  (dz.ctf(- 1751823383));
            else if (c == dz.ctf(- 1751805372))
                e =  (dz.ctf(- 1751823821));
            else if (c == dz.ctf(- 1751805350))
                e =  (dz.ctf(- 1751823863));
            else if (c == dz.ctf(- 1751805012))
                e =  (dz.ctf(- 1751823429));
            else if (c == dz.ctf(- 1751804994))
                e =  (dz.ctf(- 1751823841));
            else if (c == dz.ctf(- 1751814885))
                e =  (dz.ctf(- 1751823851));
            else if (c == dz.ctf(- 1751805004))
                e =  (dz.ctf(- 1751823459));
            else if (c == dz.ctf(- 1751814907))
                e =  (dz.ctf(- 1751823765));
            else if (c == dz.ctf(- 1751805031))
                e =  (dz.ctf(- 1751823371));
            else if (c == dz.ctf(- 1751804949))
                e =  (dz.ctf(- 1751823371));
            else if (c == dz.ctf(- 1751804986))
                e =  (dz.ctf(- 1751823371));
            else if (c == dz.ctf(- 1751814850))
                e =  (dz.ctf(- 1751823361));
            else if (c == dz.ctf(- 1751814786))
                e =  (dz.ctf(- 1751823775));
            else if (c == dz.ctf(- 1751804967))
                e =  (dz.ctf(- 1751823775));
            else if (c == dz.ctf(- 1751805132))
                e =  (dz.ctf(- 1751823795));
            else if (c == dz.ctf(- 1751805087))
                e =  (dz.ctf(- 1751810908));
            else if (c == dz.ctf(- 1751805177))
                e =  (dz.ctf(- 1751823441));
            else if (c == dz.ctf(- 1751805160))
                e =  (dz.ctf(- 1751810840));
            else if (c == dz.ctf(- 1751805076))
                e =  (dz.ctf(- 1751823413));
            else if (c == dz.ctf(- 1751805151))
                e =  (dz.ctf(- 1751823753));
            else if (c == dz.ctf(- 1751805139))
                e =  (dz.ctf(- 1751823783));
            return e;
        }
        private int GetCodeNumber(string c)
        {
            int e =  (99);
            if (c == dz.ctf(- 1751805067))
                e =  (4);
            else if (c == dz.ctf(- 1751804754))
                e =  (4);
            else if (c == dz.ctf(- 1751803486))
                e =  (5);
            else if (c == dz.ctf(- 1751804769))
                e =  (5);
            else if (c == dz.ctf(- 1751804692))
                e =  (5);
            else if (c == dz.ctf(- 1751803598))
                e =  (5);
            else if (c == dz.ctf(- 1751804679))
                e =  (11);
            else if (c == dz.ctf(- 1751804866))
                e =  (11);
            else if (c == dz.ctf(- 1751804926))
                e =  (11);
            else if (c == dz.ctf(- 1751804853))
                e =  (11);
            else if (c == dz.ctf(- 1751804496))
                e =  (11);
            else if (c == dz.ctf(- 1751802181))
                e =  (11);
            else if (c == dz.ctf(- 1751802122))
                e =  (11);
            else if (c == dz.ctf(- 1751802259))
                e =  (11);
            else if (c == dz.ctf(- 1751801984))
                e =  (11);
            else if (c == dz.ctf(- 1751801915))
                e =  (11);
            else if (c == dz.ctf(- 1751804433))
                e =  (1);
            else if (c == dz.ctf(- 1751804472))
                e =  (1);
            else if (c == dz.ctf(- 1751824623))
                e =  (1);
            else if (c == dz.ctf(- 1751803678))
                e =  (1);
            else if (c == dz.ctf(- 1751811356))
                e =  (1);
            else if (c == dz.ctf(- 1751804453))
                e =  (0);
            else if (c == dz.ctf(- 1751823538))
                e =  (0);
            else if (c == dz.ctf(- 1751816238))
                e =  (0);
            else if (c == dz.ctf(- 1751804664))
                e =  (10);
            else if (c == dz.ctf(- 1751817981))
                e =  (7);
            else if (c == dz.ctf(- 1751804593))
                e =  (7);
            else if (c == dz.ctf(- 1751804274))
                e =  (7);
            else if (c == dz.ctf(- 1751804377))
                e =  (9);
            else if (c == dz.ctf(- 1751804359))
                e =  (9);
            else if (c == dz.ctf(- 1751824069))
                e =  (9);
            else if (c == dz.ctf(- 1751803111))
                e =  (10);
            else if (c == dz.ctf(- 1751803698))
                e =  (2);
            else if (c == dz.ctf(- 1751804414))
                e =  (3);
            else if (c == dz.ctf(- 1751803707))
                e =  (3);
            else if (c == dz.ctf(- 1751803874))
                e =  (3);
            else if (c == dz.ctf(- 1751804301))
                e =  (12);
            else if (c == dz.ctf(- 1751804322))
                e =  (12);
            else if (c == dz.ctf(- 1751804019))
                e =  (6);
            return e;
        }
    }
}
