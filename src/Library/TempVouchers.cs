/*
 * Keeps unfinished voucher data as files under LocalSettings.AppDataPath. Item lines are appended
 * to a file named VNAME, one JSON object per line. Holding a bill writes the whole voucher as JSON
 * to "VNAME-VoucherReference" and removes the line file. Parked vouchers are then listed by file
 * name and reloaded by that name. Every method catches exceptions, passes them to
 * LocalSettings.ProcessError with the "Temp Vouchers" context, and returns a fallback value
 * instead of throwing.
 */
using ImsPosLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ImsPosLibraryCore.Models;

namespace POS.Library
{
    public static class TempVouchers
    {
        /// <summary>
        /// Creates the file if missing, then opens it in append mode so earlier lines are kept. The
        /// trailing newline is what lets GetTempVouchers read one object per line.
        /// </summary>
        public static void SaveTempVoucher(TrnProd TPod, string VNAME)
        {
            try
            {
                if (!System.IO.File.Exists(LocalSettings.AppDataPath + "\\" + VNAME))
                {
                    File.Create(LocalSettings.AppDataPath + "\\" + VNAME).Close();
                }
                byte[] info = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(TPod) + Environment.NewLine);

                // Add some information to the file.
                FileStream F = File.Open(LocalSettings.AppDataPath + "\\" + VNAME, FileMode.Append, FileAccess.Write);

                F.Write(info, 0, info.Length);
                F.Close();
            }
            catch (Exception ex)
            {
                LocalSettings.ProcessError(ex, "Temp Vouchers");
            }
        }
        /// <summary>
        /// Blank lines are skipped, and each other line must hold one serialized TrnProd. A missing
        /// file gives an empty list; on a read or parse error, the items parsed so far are
        /// returned.
        /// </summary>
        public static IEnumerable<TrnProd> GetTempVouchers(string VNAME)
        {
            var trnProds = new List<TrnProd>();
            try
            {
                if (System.IO.File.Exists(LocalSettings.AppDataPath + "\\" + VNAME))
                {
                    foreach (var x in System.IO.File.ReadAllLines(LocalSettings.AppDataPath + "\\" + VNAME))
                    {
                        if (!string.IsNullOrEmpty(x))
                            trnProds.Add(JsonConvert.DeserializeObject<TrnProd>(x));
                    }
                }
                return trnProds;
            }
            catch (Exception ex)
            {
                LocalSettings.ProcessError(ex, "Temp Vouchers");
                return trnProds;
            }
        }

        /// <summary>
        /// Deletes the line file for VNAME, after which GetTempVouchers returns an empty list.
        /// </summary>
        public static void DeleteTempVouchers(string VNAME)
        {
            try
            {
                System.IO.File.Delete(LocalSettings.AppDataPath + "\\" + VNAME);
            }
            catch (Exception ex)
            {
                LocalSettings.ProcessError(ex, "Temp Vouchers");
            }
        }
        /// <summary>
        /// FileMode.Create truncates an existing held file, so holding the same reference twice
        /// keeps only the latest voucher. The line file VNAME is deleted only after the held copy
        /// is written, and the method returns false if any step throws.
        /// </summary>
        public static bool HoldBill(string VNAME, string VoucherReference, TrnMainBaseModel Tmain)
        {
            try
            {
                if (!System.IO.File.Exists(LocalSettings.AppDataPath + "\\" + VNAME + "-" + VoucherReference))
                {
                    File.Create(LocalSettings.AppDataPath + "\\" + VNAME + "-" + VoucherReference).Close();
                }
                byte[] info = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(Tmain));

                // Add some information to the file.
                FileStream F = File.Open(LocalSettings.AppDataPath + "\\" + VNAME + "-" + VoucherReference, FileMode.Create, FileAccess.Write);

                F.Write(info, 0, info.Length);
                F.Close();
                System.IO.File.Delete(LocalSettings.AppDataPath + "\\" + VNAME);
                return true;
            }
            catch (Exception ex)
            {
                LocalSettings.ProcessError(ex, "Temp Vouchers");
                return false;
            }
        }
        /// <summary>
        /// Returns the full file names that contain VNAME followed by a hyphen, such as
        /// "VNAME-ref"; these names are what GetParkedVoucher expects. Returns null, not an empty
        /// sequence, on error.
        /// </summary>
        public static IEnumerable<string> GetParkedVouchers(string VNAME)
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(LocalSettings.AppDataPath);
                return d.GetFiles().Where(x => x.Name.Contains(VNAME + "-")).Select(x => x.Name).AsEnumerable();
            }
            catch (Exception ex)
            {
                LocalSettings.ProcessError(ex, "Temp Vouchers");
                return null;
            }
        }
        /// <summary>
        /// VoucherReference here is a whole file name as listed by GetParkedVouchers, not the
        /// reference passed to HoldBill. Returns null when the file is missing or cannot be parsed.
        /// </summary>
        public static TrnMainBaseModel GetParkedVoucher(string VoucherReference)
        {
            try
            {
                if (System.IO.File.Exists(LocalSettings.AppDataPath + "\\" + VoucherReference))
                {
                    return JsonConvert.DeserializeObject<TrnMainBaseModel>(File.ReadAllText(LocalSettings.AppDataPath + "\\" + VoucherReference));
                }
                return null;
            }
            catch (Exception ex)
            {
                LocalSettings.ProcessError(ex, "Temp Vouchers");
                return null;
            }
        }
    }
}
