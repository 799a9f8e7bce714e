using System.Collections.Generic;
using BeltaVik;
using Xunit;

namespace TransferLibrary.Tests
{
    public class BeltaVikTests
    {
        [Fact]
        public void Zeyil_maps_a_company_code_and_leaves_an_unknown_one_empty()
        {
            Assert.Equal(new[] { "1", "False" }, ZeyilTipi.Zeyil("0000000120", "1012"));
            Assert.Equal(new[] { "2", "False" }, ZeyilTipi.Zeyil("0000000439", "1012"));
            Assert.Equal(new[] { "8", "False" }, ZeyilTipi.Zeyil("0000080961", "1013"));
            Assert.Equal(new string[] { null, null }, ZeyilTipi.Zeyil("9999999999", "1012"));
            Assert.Equal(new string[] { null, null }, ZeyilTipi.Zeyil("0000000120", "ALZ"));
        }

        [Fact]
        public void sTeminat_trafik_gives_the_product_defaults_and_panel()
        {
            Teminat t = new sTeminat().teminatAlTrafik("01071001");
            Assert.Equal("1,137,042", t.UrunKodu);
            Assert.Equal(5, t.kaskotem.urun.Count);
            Assert.True(t.kaskotem.panel[0].urun);
            Assert.Equal(6, t.kaskotem.trafik.Count);

            t = new sTeminat().teminatAlTrafik("01017001");
            Assert.Equal("8,446", t.OdemePlani);
            Assert.Equal("440", t.Assistans);
            Assert.Equal(string.Empty, t.UrunKodu);
        }

        [Fact]
        public void Teminat_trafik_and_saglik_look_ups_by_company()
        {
            Teminat t = new Teminat().teminatAlTrafik("AXA", "Ticari");
            Assert.Equal("Dahil", t.IMM);
            Assert.Equal("LPG DIŞI", t.kaskotem.trafik[3].Rapor);
            Assert.True(t.kaskotem.panel[0].imm);

            t = new Teminat().teminatAlTrafik("GROUPAMA", "Özel");
            Assert.Equal("ENGELLIUPBZ", t.HukuksalKoruma);
            Assert.Equal("Benzin", t.kaskotem.trafik[3].Rapor);

            t = new Teminat().teminatAlSaglik("MAPFRE", null);
            Assert.Equal("MAPFRE", t.SirketKodu);
            Assert.Equal("Ölüm ve Sürekli Sakatlık (Her Kişi Başı)", t.OdemePlani);
            Assert.Equal(10, t.kaskotem.odemeplani.Count);
            Assert.Equal(string.Empty, t.DigerTem);
        }

        [Fact]
        public void Teminat_of_another_company_needs_the_lost_string_table()
        {
            var e = Assert.Throws<KeyNotFoundException>(() => new Teminat().teminatAlTrafik("HDI", "Ticari"));
            Assert.Contains("948649594", e.Message);
        }
    }
}
