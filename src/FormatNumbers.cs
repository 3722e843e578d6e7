using UnityEngine;
public static class FormatNumbers
    {
    private static string[] names = { "", "K", "M", "B", "T" };
    public static string FormatNum(float num)
    {
        // A value that rounds to zero is handled first because the "#.##" format prints nothing for zero.
        if (Mathf.Round(num) == 0)
        {
            return "0";
        }
        //round to whole number
        num = Mathf.Round( num);

        int n = 0;
        // Stops at "T", so larger values keep growing; e.g. 1234567 becomes "1.23M".
        while ((n + 1 < names.Length)&&(num >= 1000))
        {
            num /= 1000f;
            n++;
        }
        return num.ToString("#.##") + names[n];
    }

}
