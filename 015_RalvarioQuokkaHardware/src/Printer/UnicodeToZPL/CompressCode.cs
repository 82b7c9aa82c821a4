namespace Ralvario.Quokka.Hardware.Printer.UnicodeToZPL
{
    /// <summary>
    /// ZPL repeat counts: G to Y stand for 1 to 19, g to z for 20 to 400 in steps of 20.
    /// </summary>
    internal enum CompressCode
    {
        G = 1, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y,
        g = 20, h = 40, i = 60, j = 80, k = 100, l = 120, m = 140, n = 160, o = 180, p = 200,
        q = 220, r = 240, s = 260, t = 280, u = 300, v = 320, w = 340, x = 360, y = 380, z = 400
    }
}
