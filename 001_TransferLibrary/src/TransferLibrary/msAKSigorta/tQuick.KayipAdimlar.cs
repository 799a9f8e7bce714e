using System;

namespace TransferLibrary
{
    // tQuick's members that the class calls and no file of the tree holds. nyo and nyr keep the offer token and the
    // tariff subject that the PDF steps cut and pass on; the steps below have no body anywhere and no file shows what
    // they send or read, so each one stops the job with its name (the README's jobs table lists them).
    public partial class tQuick
    {
        private string nyo = string.Empty, nyr = string.Empty;

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tQuick." + adim + ": no file of the tree holds this step");

        // The start page after the login (tMagdeburger's lxs).
        void nyt() => throw Kayip("nyt");
        // The report steps after kosul1 (tMagdeburger's OpenSessionStep1..3 and lxx..lyp), the poll and the report's address.
        void kosul2() => throw Kayip("kosul2");
        void kosul3() => throw Kayip("kosul3");
        void kosul4() => throw Kayip("kosul4");
        void kosul5() => throw Kayip("kosul5");
        void kosul6() => throw Kayip("kosul6");
        void kosul7() => throw Kayip("kosul7");
        void kosul8() => throw Kayip("kosul8");
        void kosul9() => throw Kayip("kosul9");
        void kosul10() => throw Kayip("kosul10");
        void kosul11() => throw Kayip("kosul11");
        void kosul12() => throw Kayip("kosul12");
        void kosul13() => throw Kayip("kosul13");
        void kosul14() => throw Kayip("kosul14");
        void kosul15() => throw Kayip("kosul15");
        void kosul16() => throw Kayip("kosul16");
        void kosul17() => throw Kayip("kosul17");
        void kosul18() => throw Kayip("kosul18");
        void kosul19() => throw Kayip("kosul19");
        void kosul20() => throw Kayip("kosul20");
        void kosul21() => throw Kayip("kosul21");
        bool getRaporSonucu() => throw Kayip("getRaporSonucu");
        string getRaporUrl() => throw Kayip("getRaporUrl");
        // Reads the report or a local Excel file into Hatalilar.
        void excelOku(string dosya) => throw Kayip("excelOku(" + dosya + ")");
    }
}
