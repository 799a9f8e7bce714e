namespace tbar
{
    // tbar is BeltaVik under its other name: the files that import tbar take BarDurum and Login from here.
    public class BarDurum
    {
        // The progress counter of a transfer; the agency program reads it while the job runs.
        public int Durum { get; set; }
    }

    public static class Login
    {
    }
}
