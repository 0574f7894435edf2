using System;
using System.Windows.Forms;

namespace PelsaTia
{
    public class Point3D
    {
        public double x;
        public double y;
        public double z;

        public void FromString(String text, out Boolean bError, Boolean showError)
        {
            char[] delimiterChars = {' '};
            // A limit of three keeps everything after the second space in items[2], so extra
            // tokens make the z conversion throw.
            string[] items = text.Split(delimiterChars, 3);
            bError = false;
            try
            {
                x = Convert.ToDouble(items[0]);
                y = Convert.ToDouble(items[1]);
                // With only two values z becomes 0; fewer than two throw and set bError.
                if (items.Length > 2)
                    z = Convert.ToDouble(items[2]);
                else
                    z = 0;
            }
            catch (Exception ex)
            {
                // Coordinates parsed before the failure keep their new values.
                bError = true;
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override String ToString()
        {
            // Same space-separated layout that FromString reads back.
            return String.Format("{0} {1} {2}", x, y, z);
        }
    }
}
