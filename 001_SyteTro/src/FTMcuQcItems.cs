/*
 * Holds the twelve QC items, LD/LS, S1 to S10 and HD/HS, in an observable collection that raises
 * change notifications on each Clear and Add. SetChipType stores the given chip type, clears the
 * list and refills it through InitDataValue, so repeated calls leave exactly twelve items rather
 * than accumulating duplicates. Each item's LvwItemId matches the CURVE_ constant of the same
 * name, and its LvwID is that index plus one.
 */
using System.Collections.ObjectModel;

namespace Prod_SyteTro
{
	public class FTMcuQcItems : ObservableCollection<QcItemInfo>
	{
		/// <summary>
		/// These curve indices run from 0 to 11; MAX_ITEM_NUM is their count, 12.
		/// </summary>
		public const byte CURVE_LD = 0;

		public const byte CURVE_S1 = 1;

		public const byte CURVE_S2 = 2;

		public const byte CURVE_S3 = 3;

		public const byte CURVE_S4 = 4;

		public const byte CURVE_S5 = 5;

		public const byte CURVE_S6 = 6;

		public const byte CURVE_S7 = 7;

		public const byte CURVE_S8 = 8;

		public const byte CURVE_S9 = 9;

		public const byte CURVE_S10 = 10;

		public const byte CURVE_HD = 11;

		public const int MAX_ITEM_NUM = 12;

		public const byte TEST_OPT_NORMAL = 0;

		public const byte TEST_OPT_OVER = 1;

		public const byte TEST_OPT_SKIP = 2;

		public const byte CHIP_TYPE_6811N = 0;

		public const byte CHIP_TYPE_6831L = 1;

		public const byte CHIP_TYPE_6818N = 2;

		public const byte CHIP_RETRY_CNT = 0;

		public const byte CHIP_TIMEOUT = 2;

		/// <summary>
		/// Starts as FU68XX, value 1, and is replaced on each SetChipType call.
		/// </summary>
		private ParamStructureDef.E_FTMCU_CHIP_TYPE m_eChipType1 = ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FU68XX;

		public FTMcuQcItems()
		{
		}

		/// <summary>
		/// Appends the twelve items in order with preset limits. LvwSpecL goes 0, 10, 20 and so on
		/// to 90, then 95 and 100. LvwTyp rises from 1000 to 10000 in steps of 1000, with LD/LS and
		/// S1 both at 1000 and S10 and HD/HS both at 10000. It returns 0 and does not clear the
		/// list first, so calling it on a filled list adds a second set.
		/// </summary>
		private int InitDataValue(ParamStructureDef.E_FTMCU_CHIP_TYPE eChipType)
		{
			QcItemInfo qcItemInfo = new QcItemInfo();
			qcItemInfo.lvwChked = true;
			qcItemInfo.LvwID = 1;
			qcItemInfo.LvwItemId = 0;
			qcItemInfo.LvwName = "LD/LS";
			qcItemInfo.LvwSpecL = 0;
			qcItemInfo.LvwTyp = 1000;
			qcItemInfo.LvwIsEnter = 0;
			qcItemInfo.LvwReturn = 0;
			this.Add(qcItemInfo);
			QcItemInfo qcItemInfo1 = new QcItemInfo();
			qcItemInfo1.LvwID = 2;
			qcItemInfo1.lvwChked = true;
			qcItemInfo1.LvwItemId = 1;
			qcItemInfo1.LvwName = "S1";
			qcItemInfo1.LvwSpecL = 10;
			qcItemInfo1.LvwTyp = 1000;
			qcItemInfo1.LvwIsEnter = 0;
			qcItemInfo1.LvwReturn = 0;
			this.Add(qcItemInfo1);
			QcItemInfo qcItemInfo2 = new QcItemInfo();
			qcItemInfo2.LvwID = 3;
			qcItemInfo2.lvwChked = true;
			qcItemInfo2.LvwItemId = 2;
			qcItemInfo2.LvwName = "S2";
			qcItemInfo2.LvwSpecL = 20;
			qcItemInfo2.LvwTyp = 2000;
			qcItemInfo2.LvwIsEnter = 0;
			qcItemInfo2.LvwReturn = 0;
			this.Add(qcItemInfo2);
			QcItemInfo qcItemInfo3 = new QcItemInfo();
			qcItemInfo3.LvwID = 4;
			qcItemInfo3.lvwChked = true;
			qcItemInfo3.LvwItemId = 3;
			qcItemInfo3.LvwName = "S3";
			qcItemInfo3.LvwSpecL = 30;
			qcItemInfo3.LvwTyp = 3000;
			qcItemInfo3.LvwIsEnter = 0;
			qcItemInfo3.LvwReturn = 0;
			this.Add(qcItemInfo3);
			QcItemInfo qcItemInfo4 = new QcItemInfo();
			qcItemInfo4.LvwID = 5;
			qcItemInfo4.lvwChked = true;
			qcItemInfo4.LvwItemId = 4;
			qcItemInfo4.LvwName = "S4";
			qcItemInfo4.LvwSpecL = 40;
			qcItemInfo4.LvwTyp = 4000;
			qcItemInfo4.LvwIsEnter = 0;
			qcItemInfo4.LvwReturn = 0;
			this.Add(qcItemInfo4);
			QcItemInfo qcItemInfo5 = new QcItemInfo();
			qcItemInfo5.LvwID = 6;
			qcItemInfo5.lvwChked = true;
			qcItemInfo5.LvwItemId = 5;
			qcItemInfo5.LvwName = "S5";
			qcItemInfo5.LvwSpecL = 50;
			qcItemInfo5.LvwTyp = 5000;
			qcItemInfo5.LvwIsEnter = 0;
			qcItemInfo5.LvwReturn = 0;
			this.Add(qcItemInfo5);
			QcItemInfo qcItemInfo6 = new QcItemInfo();
			qcItemInfo6.LvwID = 7;
			qcItemInfo6.lvwChked = true;
			qcItemInfo6.LvwItemId = 6;
			qcItemInfo6.LvwName = "S6";
			qcItemInfo6.LvwSpecL = 60;
			qcItemInfo6.LvwTyp = 6000;
			qcItemInfo6.LvwIsEnter = 0;
			qcItemInfo6.LvwReturn = 0;
			this.Add(qcItemInfo6);
			QcItemInfo qcItemInfo7 = new QcItemInfo();
			qcItemInfo7.LvwID = 8;
			qcItemInfo7.lvwChked = true;
			qcItemInfo7.LvwItemId = 7;
			qcItemInfo7.LvwName = "S7";
			qcItemInfo7.LvwSpecL = 70;
			qcItemInfo7.LvwTyp = 7000;
			qcItemInfo7.LvwIsEnter = 0;
			qcItemInfo7.LvwReturn = 0;
			this.Add(qcItemInfo7);
			QcItemInfo qcItemInfo8 = new QcItemInfo();
			qcItemInfo8.LvwID = 9;
			qcItemInfo8.lvwChked = true;
			qcItemInfo8.LvwItemId = 8;
			qcItemInfo8.LvwName = "S8";
			qcItemInfo8.LvwSpecL = 80;
			qcItemInfo8.LvwTyp = 8000;
			qcItemInfo8.LvwIsEnter = 0;
			qcItemInfo8.LvwReturn = 0;
			this.Add(qcItemInfo8);
			QcItemInfo qcItemInfo9 = new QcItemInfo();
			qcItemInfo9.LvwID = 10;
			qcItemInfo9.lvwChked = true;
			qcItemInfo9.LvwItemId = 9;
			qcItemInfo9.LvwName = "S9";
			qcItemInfo9.LvwSpecL = 90;
			qcItemInfo9.LvwTyp = 9000;
			qcItemInfo9.LvwIsEnter = 0;
			qcItemInfo9.LvwReturn = 0;
			this.Add(qcItemInfo9);
			QcItemInfo qcItemInfo10 = new QcItemInfo();
			qcItemInfo10.LvwID = 11;
			qcItemInfo10.lvwChked = true;
			qcItemInfo10.LvwItemId = 10;
			qcItemInfo10.LvwName = "S10";
			qcItemInfo10.LvwSpecL = 95;
			qcItemInfo10.LvwTyp = 10000;
			qcItemInfo10.LvwIsEnter = 0;
			qcItemInfo10.LvwReturn = 0;
			this.Add(qcItemInfo10);
			QcItemInfo qcItemInfo11 = new QcItemInfo();
			// MAX_ITEM_NUM gives 12, which fits the pattern of index plus one for HD/HS at index
			// 11.
			qcItemInfo11.LvwID = MAX_ITEM_NUM;
			qcItemInfo11.lvwChked = true;
			qcItemInfo11.LvwItemId = 11;
			qcItemInfo11.LvwName = "HD/HS";
			qcItemInfo11.LvwSpecL = 100;
			qcItemInfo11.LvwTyp = 10000;
			qcItemInfo11.LvwIsEnter = 0;
			qcItemInfo11.LvwReturn = 0;
			this.Add(qcItemInfo11);
			return 0;
		}

		public int SetChipType(byte byChipIdx)
		{
			// The cast does no range check: byte 3 gives eFTMcu_CHIP_FU6813, while 7 gives an enum
			// value with no named member.
			m_eChipType1 = (ParamStructureDef.E_FTMCU_CHIP_TYPE)byChipIdx;
			this.Clear();
			this.InitDataValue(m_eChipType1);
			return 0;
		}
	}
}
