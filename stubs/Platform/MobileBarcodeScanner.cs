// Stand-in for ZXing.Net.Mobile's camera scanner (a device): it reads the code held by the setting
// BRISATEC_SCAN_CODE, and answers null (the user cancelled) when there is none.
using System;
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public Task<Result> Scan()
        {
            var code = Environment.GetEnvironmentVariable("BRISATEC_SCAN_CODE");
            return Task.FromResult(string.IsNullOrEmpty(code) ? null : new Result(code, null, null, BarcodeFormat.EAN_13));
        }
    }
}
