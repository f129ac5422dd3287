// Replacement for MessagingToolkit.QRCode, which no registry serves: only the member that MainPage calls,
// handing the work on to the QRCoder package.
using System.Drawing;
using QRCoder;

namespace MessagingToolkit.QRCode.Codec
{
    public class QRCodeEncoder
    {
        // Returns a QR code image of the given text
        public Bitmap Encode(string content)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, QRCodeGenerator.ECCLevel.M))
                return new QRCoder.QRCode(data).GetGraphic(4);
        }
    }
}
