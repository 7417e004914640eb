/*
 * Builds the rate, discount and warehouse values for the line being entered on a transaction, and
 * exports a blank import template. SetAltRate takes its rate from one of three sources, chosen by
 * voucher type. For sales-rate vouchers it first applies any contract price, found through
 * CheckForContractPrice and CheckSelectedItemForContractPrice. SelectedParty_PropertyChanged
 * clears the entry and the product list when the party or the date changes, because those contract
 * lookups depend on both. ReverseMethod asks for confirmation, checks the voucher number and saves
 * the reversal through VoucherReverseDataAccess.
 */
using ExcelDataReader;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NPOI.XSSF.UserModel;
using POS.Models;
using POS.UserInterfaces.Transaction;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using ImsPosLibraryCore.DataAccessLayer;
using System.Xml.Linq;
using Dapper;
using System.Data.SqlClient;
using ImsPosLibrary.Helpers;
using CommandType = System.Data.CommandType;

namespace POS.Library
{
	public partial class ucEntryPartViewModel : BaseViewModel
	{
		/// <summary>
		/// Despite its name, writes a header-only .xlsx template whose columns depend on
		/// ImportFormat, then opens it.
		/// </summary>
		private void DownloadCsv(object obj)
		{
			try
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.DefaultExt = ".xlsx";
				saveFileDialog.Filter = "(.xlsx)|*.xlsx";
				// ShowDialog returns a nullable bool, so a cancelled or closed dialog returns here
				// without writing a file.
				if (saveFileDialog.ShowDialog() != true)
				{
					return;
				}
				XSSFWorkbook xSSFWorkbook = new XSSFWorkbook();
				XSSFSheet sheet = (XSSFSheet)xSSFWorkbook.CreateSheet("Sheet1");
				XSSFCellStyle cellStyle = (XSSFCellStyle)xSSFWorkbook.CreateCellStyle();
				XSSFDataFormat dataFormat = (XSSFDataFormat)xSSFWorkbook.CreateDataFormat();
				// The "@" format is Excel's text format, so values typed into the styled columns
				// stay text and keep leading zeros.
				cellStyle.SetDataFormat(dataFormat.GetFormat("@"));
				if (ImportFormat == "Item Code Format")
				{
					// ITEMCODE, BARCODE, UNIT, WAREHOUSE and BATCHNO are text columns, while
					// EXPDATE, RATE and QUANTITY keep the general format.
					sheet.SetDefaultColumnStyle(0, cellStyle);
					sheet.SetDefaultColumnStyle(1, cellStyle);
					sheet.SetDefaultColumnStyle(2, cellStyle);
					sheet.SetDefaultColumnStyle(4, cellStyle);
					sheet.SetDefaultColumnStyle(7, cellStyle);
					NPOI.SS.UserModel.IRow row = sheet.CreateRow(0);
					row.CreateCell(0).SetCellValue("ITEMCODE");
					row.CreateCell(1).SetCellValue("BARCODE");
					row.CreateCell(2).SetCellValue("UNIT");
					row.CreateCell(3).SetCellValue("EXPDATE");
					row.CreateCell(4).SetCellValue("WAREHOUSE");
					row.CreateCell(5).SetCellValue("RATE");
					row.CreateCell(6).SetCellValue("QUANTITY");
					// The nesting keeps the batch columns contiguous. For example, WholesaleRate
					// appears at index 10 only when batch mode is 0, the voucher is a material
					// receipt or physical stock, and batch-wise price and wholesale rate are both
					// enabled.
					if (GlobalSetting.EnableBatch == 1 && GlobalSetting.BatchMode == 0)
					{
						row.CreateCell(7).SetCellValue("BATCHNO");
						if (((TTrnMain)TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.Material_Receipt || ((TTrnMain)TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.Physical_Stock)
						{
							row.CreateCell(8).SetCellValue("MFGDATE");
							if (GlobalSetting.EnableBatchWisePrice == 1)
							{
								row.CreateCell(9).SetCellValue("MRP");
								if (GlobalSetting.EnableWholesaleRate == 1)
								{
									row.CreateCell(10).SetCellValue("WholesaleRate");
								}
							}
						}
					}
				}
				else if (ImportFormat == "Vehicle Import Format")
				{
					// Columns 0 to 5 are text, while WAREHOUSE and RATE keep the general format.
					sheet.SetDefaultColumnStyle(0, cellStyle);
					sheet.SetDefaultColumnStyle(1, cellStyle);
					sheet.SetDefaultColumnStyle(2, cellStyle);
					sheet.SetDefaultColumnStyle(3, cellStyle);
					sheet.SetDefaultColumnStyle(4, cellStyle);
					sheet.SetDefaultColumnStyle(5, cellStyle);
					NPOI.SS.UserModel.IRow row2 = sheet.CreateRow(0);
					row2.CreateCell(0).SetCellValue("ITEMCODE");
					row2.CreateCell(1).SetCellValue("ENGINE_NUMBER");
					row2.CreateCell(2).SetCellValue("CHASIS_NUMBER");
					row2.CreateCell(3).SetCellValue("REG_NUMBER");
					row2.CreateCell(4).SetCellValue("MODEL");
					row2.CreateCell(5).SetCellValue("COLOR");
					row2.CreateCell(6).SetCellValue("WAREHOUSE");
					row2.CreateCell(7).SetCellValue("RATE");
				}
				else
				{
					// Only the item code and Barcode columns are text in this layout.
					sheet.SetDefaultColumnStyle(4, cellStyle);
					sheet.SetDefaultColumnStyle(6, cellStyle);
					NPOI.SS.UserModel.IRow row3 = sheet.CreateRow(0);
					row3.CreateCell(0).SetCellValue("Main Group");
					row3.CreateCell(1).SetCellValue("Main Category");
					row3.CreateCell(2).SetCellValue("sub category");
					row3.CreateCell(3).SetCellValue("Super Category");
					row3.CreateCell(4).SetCellValue("item code");
					row3.CreateCell(5).SetCellValue("Item description");
					row3.CreateCell(6).SetCellValue("Barcode");
					row3.CreateCell(7).SetCellValue("Colour");
					row3.CreateCell(8).SetCellValue("Size");
					row3.CreateCell(9).SetCellValue("Materials");
					row3.CreateCell(10).SetCellValue("Gender");
					row3.CreateCell(11).SetCellValue("season");
					row3.CreateCell(12).SetCellValue("Measurement");
					row3.CreateCell(13).SetCellValue("Top/Bottom");
					row3.CreateCell(14).SetCellValue("Qty");
					row3.CreateCell(15).SetCellValue("P-Rate");
					row3.CreateCell(16).SetCellValue("Ex-Rate");
					row3.CreateCell(17).SetCellValue("MRP");
					row3.CreateCell(18).SetCellValue("MCAT");
					row3.CreateCell(19).SetCellValue("VAT");
					row3.CreateCell(20).SetCellValue("Wholesale Rate");
					row3.CreateCell(21).SetCellValue("Labeled MRP");
					row3.CreateCell(22).SetCellValue("BASE UNIT");
				}
				// FileMode.Create overwrites any existing file at the chosen path.
				using (FileStream stream = new FileStream(saveFileDialog.FileName, FileMode.Create))
				{
					xSSFWorkbook.Write(stream);
				}
				// UseShellExecute opens the saved workbook with whatever application is associated
				// with .xlsx.
				Process.Start(new ProcessStartInfo(saveFileDialog.FileName) { UseShellExecute = true });
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// When AutoUpdateSRateInPurchaseAsRecRate is 1, both the retail and wholesale batch
		/// selling rates are rebuilt from the purchase rate; when it is 2, only retail; when it is
		/// 3, only wholesale. For example, with REALRATE 100 and RECRATE 20, SELLRATEBEFORETAX
		/// becomes 120, and MRP becomes 120 times VatConRate when the item has VAT, otherwise 120.
		/// </summary>
		public void ExecutePRateChanged()
		{
			if (((TTrnMain)TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.Material_Receipt && GlobalSetting.EnableBatch == 1 && GlobalSetting.EnableBatchWisePrice == 1 && GlobalSetting.AutoUpdateSRateInPurchaseAsRecRate > 0)
			{
				// If REALRATE still equals PRATE_A, the question is skipped and the update below
				// runs without asking.
				if (((TTrnProd)TrnProdObj).REALRATE != ((TMenuitem)productObj).PRATE_A && MessageBox.Show("Purchase rate has changed. Do you want to update Selling Rate according to recommended Margin?", "Rate Changed", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
				{
					return;
				}
				// A line without batch details is left unchanged.
				if (TrnProdObj.BatchDetails != null)
				{
					if (GlobalSetting.AutoUpdateSRateInPurchaseAsRecRate == 2 || GlobalSetting.AutoUpdateSRateInPurchaseAsRecRate == 1)
					{
						TrnProdObj.BatchDetails.SELLRATEBEFORETAX = ((TTrnProd)TrnProdObj).REALRATE * (decimal.One + ((TMenuitem)productObj).RECRATE / 100m);
						TrnProdObj.BatchDetails.MRP = TrnProdObj.BatchDetails.SELLRATEBEFORETAX * ((((TMenuitem)productObj).VAT == 1) ? GlobalSetting.VatConRate : decimal.One);
					}
					if (GlobalSetting.AutoUpdateSRateInPurchaseAsRecRate == 3 || GlobalSetting.AutoUpdateSRateInPurchaseAsRecRate == 1)
					{
						TrnProdObj.BatchDetails.W_SELLRATEBEFORETAX = ((TTrnProd)TrnProdObj).REALRATE * (decimal.One + ((TMenuitem)productObj).RECWRATE / 100m);
						TrnProdObj.BatchDetails.W_MRP = TrnProdObj.BatchDetails.W_SELLRATEBEFORETAX * ((((TMenuitem)productObj).VAT == 1) ? GlobalSetting.VatConRate : decimal.One);
					}
				}
			}
		}

		/// <summary>
		/// Sets the line's conversion factor, then fills its alternate-unit rate (ALTRATE) and its
		/// base-unit rates (RATE, REALRATE, PRATE) from the branch that matches the voucher type.
		/// </summary>
		public void SetAltRate(TrnProd refProd, AlternateUnit refUnit)
		{
			try
			{
				((TTrnProd)refProd).CONFACTOR = refUnit.CONFACTOR;
				if (TransactionValidator.SRateVouchers.Any((VoucherTypeEnum x) => x == ((TTrnMain)TrnMainBaseModelObj).VoucherType))
				{
					decimal num = 0m;
					decimal pRATE = 0m;
					// The contract price modifies refUnit itself, setting both RATE and RATE_B,
					// and the percentage and flat discounts apply in sequence. For example, RATE
					// 200 with DISCOUNT 10 gives 180, and a flat discount of 5 then gives 175, or
					// (180×VatConRate−5)/VatConRate when the discount includes VAT.
					if (GlobalSetting.EnableContractPrice == 1)
					{
						string text = "";
						// Looks up the party account, falling back to TRNAC when PARAC is null.
						text = CheckForContractPrice(((TTrnMain)TrnMainBaseModelObj).PARAC ?? ((TTrnMain)TrnMainBaseModelObj).TRNAC);
						if (!string.IsNullOrEmpty(text))
						{
							ContractPrice contractPrice = CheckSelectedItemForContractPrice(((TTrnProd)refProd).MCODE, text);
							if (contractPrice != null)
							{
								if (contractPrice.DISCOUNT != 0m)
								{
									refUnit.RATE = (refUnit.RATE_B = refUnit.RATE * (1m - contractPrice.DISCOUNT / 100m));
								}
								if (contractPrice.FLATRATEDISCOUNT != 0m)
								{
									refUnit.RATE = (refUnit.RATE_B = ((GlobalSetting.DiscountAmtIncVat == 1 && ((TMenuitem)productObj).VAT == 1) ? ((refUnit.RATE * GlobalSetting.VatConRate - contractPrice.FLATRATEDISCOUNT) / GlobalSetting.VatConRate) : (refUnit.RATE - contractPrice.FLATRATEDISCOUNT)));
								}
							}
						}
					}
					// In batch mode 0, the selling rate comes from the batch, scaled by the unit's
					// rate factor. Otherwise it comes from the unit, and its purchase rate is
					// converted to a base-unit rate.
					if (GlobalSetting.BatchMode == 0 && refProd.BatchDetails != null)
					{
						decimal rateConfactor = refUnit.GetRateConfactor(IsWholesale);
						num = ((!IsWholesale) ? (refProd.BatchDetails.SELLRATEBEFORETAX * rateConfactor) : (refProd.BatchDetails.W_SELLRATEBEFORETAX * rateConfactor));
						pRATE = refProd.BatchDetails.PRATE;
					}
					else
					{
						num = refUnit.GetRate(IsWholesale);
						pRATE = refUnit.PRATE / refUnit.CONFACTOR;
					}
					// The alternate-unit rate is stored as given, and the base-unit rate is num
					// divided by CONFACTOR; for example, 120 with CONFACTOR 12 gives 10. A
					// CONFACTOR of zero throws, and the catch below shows the error.
					refProd.unitQty.Rate = num;
					((TTrnProd)refProd).ALTRATE = num;
					((TTrnProd)refProd).REALRATE = (((TTrnProd)refProd).RATE = num / refUnit.CONFACTOR);
					((TTrnProd)refProd).PRATE = pRATE;
					refProd.RATEDIS = refUnit.GetRateDiscount(IsWholesale);
				}
				else if (GlobalSetting.BTransferByCRate == 1 && TransactionValidator.FifoCRateVouchers.Any((VoucherTypeEnum x) => x == ((TTrnMain)TrnMainBaseModelObj).VoucherType))
				{
					// Runs on the thread pool, so SetAltRate returns before these rates are set.
					// Faults are reported by the continuation, because the outer catch never sees
					// them.
					Task.Run(async delegate
					{
						decimal num2 = await daTran.getItemValuationRate(((TTrnProd)refProd).MCODE, GlobalClass.CurFiscalYear.PhiscalID, GlobalClass.DIVISION);
						// A zero valuation rate falls back to CRATE when that is positive,
						// otherwise to PRATE_A. This branch treats the rate as per base unit and
						// multiplies by CONFACTOR, whereas the other branches divide.
						if (num2 == 0m)
						{
							num2 = ((((TMenuitem)refProd.Product).CRATE > 0m) ? ((TMenuitem)refProd.Product).CRATE : ((TMenuitem)refProd.Product).PRATE_A);
						}
						refProd.unitQty.Rate = num2 * refUnit.CONFACTOR;
						((TTrnProd)refProd).ALTRATE = num2 * refUnit.CONFACTOR;
						((TTrnProd)refProd).REALRATE = (((TTrnProd)refProd).PRATE = (((TTrnProd)refProd).RATE = num2));
					}).ContinueWith(t => MessageBox.Show(t.Exception.GetBaseException().Message, "Set Alt Rate", MessageBoxButton.OK, MessageBoxImage.Hand), TaskContinuationOptions.OnlyOnFaulted);
				}
				else
				{
					// The unit's PRATE is taken as the alternate-unit rate and divided down to the
					// base unit.
					refProd.unitQty.Rate = refUnit.PRATE;
					((TTrnProd)refProd).ALTRATE = refUnit.PRATE;
					((TTrnProd)refProd).REALRATE = (((TTrnProd)refProd).PRATE = (((TTrnProd)refProd).RATE = refUnit.PRATE / refUnit.CONFACTOR));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.GetBaseException().Message, "Set Alt Rate", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// An MCODE not found in ProductList makes both checks false, so RATE is returned
		/// unchanged. The service charge is added before VAT, so VAT also applies to the charge;
		/// for example, 100 with rate 0.1 gives 110, then 110×VatConRate.
		/// </summary>
		public decimal GetMrp(string MCODE, decimal RATE)
		{
			TMenuitem tMenuitem = base.ProductList.FirstOrDefault((TMenuitem x) => x.MCODE == MCODE);
			decimal r = RATE;
			if (tMenuitem?.HASSERVICECHARGE == 1)
			{
				r += r * GlobalSetting.ServiceTaxRate;
			}
			if (tMenuitem?.VAT == 1)
			{
				r *= GlobalSetting.VatConRate;
			}
			return r;
		}

		/// <summary>
		/// Returns the account's CONTRACTPRICEID, or null when no row matches.
		/// </summary>
		public string CheckForContractPrice(string ACID)
		{
			using (SqlConnection cnn = new SqlConnection(ConnectionDbInfo.ConnectionString))
			{
				return cnn.ExecuteScalar<string>("Select CONTRACTPRICEID from RMD_ACLIST where ACID=@ACID", new
				{
					ACID = ACID
				});
			}
		}

		/// <summary>
		/// Matches only an active item row whose master is active and approved and whose date range
		/// contains TRNDATE; BETWEEN includes both ends. Returns the first match, or null.
		/// </summary>
		public ContractPrice CheckSelectedItemForContractPrice(string MCODE, string ContractPriceId)
		{
			using (SqlConnection cnn = new SqlConnection(ConnectionDbInfo.ConnectionString))
			{
				return cnn.QueryFirstOrDefault<ContractPrice>("select cp.*  from contractprice cp join contractpricemaster cpm on cp.CMID = cpm.cmid \r\nwhere cp.ITEMCODE = @MCODE and cp.ISACTIVE = 1 and cp.CMID = @ContractPriceId AND CPM.[STATUS] = 1 AND CPM.ISAPPROVED = 1 AND @TRNDATE BETWEEN STARTDATE AND ENDDATE", new
				{
					MCODE = MCODE,
					ContractPriceId = ContractPriceId,
					TRNDATE = ((TTrnMain)TrnMainBaseModelObj).TRNDATE
				});
			}
		}

		/// <summary>
		/// Acts only outside view mode, on sales-rate vouchers, with contract pricing enabled, and
		/// only for PARAC, for TRNDATE, or for TRNAC on a material issue.
		/// </summary>
		protected virtual void SelectedParty_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_action.Mode() == ButtonAction.View || !TransactionValidator.SRateVouchers.Any((VoucherTypeEnum x) => x == ((TTrnMain)TrnMainBaseModelObj).VoucherType) || GlobalSetting.EnableContractPrice != 1 || (!(e.PropertyName == "PARAC") && (((TTrnMain)TrnMainBaseModelObj).VoucherType != VoucherTypeEnum.Material_Issue || !(e.PropertyName == "TRNAC")) && !(e.PropertyName == "TRNDATE")))
			{
				return;
			}
			// Clears the current entry and every line already added, since the prices on them may
			// no longer match the new party or date.
			SelectedProduct = null;
			BARCODE = null;
			((TTrnProd)TrnProdObj).ALTRATE = 0m;
			SelectedAltUnit = null;
			((TTrnProd)TrnProdObj).ALTQTY_INSTR = string.Empty;
			((TTrnProd)TrnProdObj).AltQtyStr = string.Empty;
			productObj = new Product();
			isVehicle = false;
			IndDiscountValue = 0m;
			IndDiscountValueStr = string.Empty;
			FocusedElement = 10;
			TrnMainBaseModelObj.ProdList.Clear();
		}

		/// <summary>
		/// Picks the user's warehouse, then the current global warehouse, then the first in the
		/// list, then an empty string. The first two are used only if their names exist in
		/// WarehouseList, and a null prod is ignored.
		/// </summary>
		public void SetWarehouse(TrnProd prod)
		{
			if (prod != null)
			{
				string nAME = base.WarehouseList.FirstOrDefault((TWarehouse x) => x.NAME == ((UserProfile)GlobalClass.CurUser).userWarehouse)?.NAME;
				string nAME2 = base.WarehouseList.FirstOrDefault((TWarehouse x) => x.NAME == GlobalClass.CurWarehouse)?.NAME;
				((TTrnProd)prod).WAREHOUSE = nAME ?? nAME2 ?? base.WarehouseList.FirstOrDefault()?.NAME ?? "";
			}
		}

		/// <summary>
		/// A No answer, a missing voucher or an empty VCHRNO stops the reversal before any state
		/// changes.
		/// </summary>
		public override void ReverseMethod(object obj)
		{
			if (MessageBox.Show("Are you sure you want to reverse the record?", GlobalClass.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No || TrnMainBaseModelObj == null || string.IsNullOrEmpty(((TTrnMain)TrnMainBaseModelObj).VCHRNO))
			{
				return;
			}
			((TTrnMain)TrnMainBaseModelObj).ReverseStatus = new VoucherStatus();
			((TTrnMain)TrnMainBaseModelObj).ReverseStatus.VCHRNO = ((TTrnMain)TrnMainBaseModelObj).VCHRNO;
			// The popup is bound to this view model, so it works on the same ReverseStatus that
			// was just created.
			wReverseConfirmationPopup wReverseConfirmationPopup2 = new wReverseConfirmationPopup
			{
				DataContext = this
			};
			wReverseConfirmationPopup2.ShowDialog();
			// Only an explicit false result cancels.
			if (wReverseConfirmationPopup2.DialogResult == false)
			{
				return;
			}
			TransactionTableResolver.GetReverseVoucherType(TrnMainBaseModelObj, ((TTrnMain)TrnMainBaseModelObj).VoucherType);
			// The number held in ReverseStatus must still equal the voucher's own number,
			// otherwise nothing is saved.
			if (((TTrnMain)TrnMainBaseModelObj).ReverseStatus.VCHRNO != ((TTrnMain)TrnMainBaseModelObj).VCHRNO)
			{
				MessageBox.Show("Voucher Number mismatched.");
				return;
			}
			VoucherReverseDataAccess voucherReverseDataAccess = new VoucherReverseDataAccess(TrnMainBaseModelObj);
			// Product and transaction rows are saved only when their lists have entries.
			voucherReverseDataAccess.DoSaveProd = TrnMainBaseModelObj.ProdList.Count() > 0;
			voucherReverseDataAccess.DoSaveTran = TrnMainBaseModelObj.TrntranList.Count() > 0;
			CommonValuesForSaveTrnmain();
			((TTrnMain)TrnMainBaseModelObj).REMARKS = ((TTrnMain)TrnMainBaseModelObj).ReverseStatus.Remarks;
			FunctionResponse val = voucherReverseDataAccess.SaveReverseVoucher();
			// On success the form resets to add-new mode and the cached voucher list is cleared;
			// otherwise the returned result is shown.
			if (val.status == "ok")
			{
				SetAction(ButtonAction.AddNew, null);
				voucharList = null;
				MessageBox.Show("Records are saved sucessfully...");
			}
			else
			{
				MessageBox.Show(((object)val.result).ToString());
			}
		}

		/// <summary>
		/// Loads a grid line's discount into the entry fields. Exceptions are swallowed, so a bad
		/// value leaves the fields as they were.
		/// </summary>
		public void ExecuteGridLoadForDiscount(TrnProd selectedTrnProd)
		{
			try
			{
				// Drops the last character, assuming "%" is at the end; for example, "5%" gives 5
				// as a percentage.
				if (selectedTrnProd.IDIS != null && selectedTrnProd.IDIS.Contains("%"))
				{
					string discountText = selectedTrnProd.IDIS.Remove(selectedTrnProd.IDIS.Length - 1);
					_IndDiscountValue = GParse.ToDecimal(discountText);
					_IndDiscountByPercent = true;
				}
				else if (((TTrnMain)TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.Sales_Invoice && GlobalSetting.DiscountAmtIncVat == 1 && ((TTrnProd)selectedTrnProd).ISVAT == 1)
				{
					// Uses the property setter rather than the backing field and leaves the
					// percent flag unchanged.
					IndDiscountValue = ((TTrnProd)selectedTrnProd).INDDISCOUNT * GlobalSetting.VatConRate;
				}
				else
				{
					_IndDiscountValue = ((TTrnProd)selectedTrnProd).INDDISCOUNT;
					_IndDiscountByPercent = false;
				}
				// The "#.##" format renders zero as an empty string and 12.5 as "12.5".
				_IndDiscountValueStr = _IndDiscountValue.ToString("#.##");
				// Sales invoices get only the string notification here.
				if (((TTrnMain)TrnMainBaseModelObj).VoucherType != VoucherTypeEnum.Sales_Invoice)
				{
					OnPropertyChanged("IndDiscountValue");
					OnPropertyChanged("IndDiscountByPercent");
				}
				OnPropertyChanged("IndDiscountValueStr");
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The parameters shadow the fields of the same names. The margin is a percentage over
		/// cost, so RATE_A 120 with RATE 100 gives 20, and a zero RATE is skipped to avoid dividing
		/// by zero.
		/// </summary>
		public void CalculateMargin(TrnMainBaseModel TrnMainBaseModelObj, TrnProd TrnProdObj)
		{
			if (((TTrnMain)TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.Material_Receipt && TrnProdObj.Product != null && ((TTrnProd)TrnProdObj).RATE != 0m)
			{
				((TTrnProd)TrnProdObj).MARGIN = 100m * (((TMenuitem)TrnProdObj.Product).RATE_A - ((TTrnProd)TrnProdObj).RATE) / ((TTrnProd)TrnProdObj).RATE;
			}
		}
	}
}
