/*
 * Does arithmetic on non-negative whole numbers written as digit strings, so values too large for
 * numeric types can be added, subtracted and multiplied. It also shortens them with the same
 * suffix table as DateManager, which is the only thing the lazily created singleton has to fill.
 * AddString and SubtractionString accept only strings that isNum passes, and both work from the
 * last character backwards with a carry or borrow. multipy also accepts decimal points and drops
 * the fractional part of its product.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;

public class StringArithmetic
{
    static StringArithmetic mInstance;
    static public StringArithmetic GetInstance()
    {
        if(mInstance == null)
        {
            mInstance = new StringArithmetic();
            mInstance.Init();
        }
        return mInstance;
    }
    private void Init()
    {
        UnitOfMeasurement = new string[]
         {
             "",
             "K",
             "M",
             "B",
             "T",
             "aa",
             "bb",
             "cc",
             "dd",
             "ee",
             "ff",
             "gg",
             "hh",
             "ii",
             "jj",
             "kk",
             "ll",
             "mm",
             "nn",
             "oo",
             "pp",
         };
    }


    string[] UnitOfMeasurement;
    /// <summary>
    /// Same text-based shortening as DateManager.ChangeCompany: "1234" keeps "1", counts one group
    /// and gives "1.23K".
    /// </summary>
    public string TransformationCoin(string Num, int digit = 2)
    {
        Num = Num.Trim();
        // 位数
        int digitofNum = 0;
        // 位数在三位以内的时候
        int PlaceValue = Num.Length;
        string DecmallPlace = Num;
        //大于这个数  那么需要继续除1000；
        while (PlaceValue > 3)
        {

            Num = Num.Remove(PlaceValue - 3);
            digitofNum++;

            PlaceValue = Num.Length;
        }

        if (digitofNum != 0)
        {
            string dacimalValue = DecmallPlace.Substring(Num.Length);
            if (dacimalValue.Length > digit)
            {
                dacimalValue = dacimalValue.Remove(digit);
            }
            Num = Num + "." + dacimalValue + UnitOfMeasurement[digitofNum];
        }
        return Num;
    }

    /// <summary>
    /// 相加两个数
    /// </summary>
    public string AddString(string AddNum, string NowCoinNum)
    {
        // Column addition from the rightmost digit, padding the shorter number with zeros; the
        // loop ends only once both numbers are used up and no carry is left. Example: "95" plus
        // "7": 5+7 gives 2 carry 1, then 9+1 gives 0 carry 1, then the carry alone gives 1, so the
        // result is "102". If either input holds a non-digit, the trimmed current value comes back
        // unchanged.
        AddNum = AddNum.Trim();
        NowCoinNum = NowCoinNum.Trim();
        if (!isNum(AddNum) || !isNum(NowCoinNum))
        {
            return NowCoinNum;
        }

        string StringResult = "";


        //进位标志
        int Advance = 0;
        int Count = 0;
        while (true)
        {
            int AddNumValue;
            int NowCoinNumValue;
            bool addNumUsedUp=false;


            Count++;
            if (Count <= AddNum.Length)
            {
                int.TryParse(AddNum[AddNum.Length - Count].ToString(), out AddNumValue);
            }
            else
            {
                AddNumValue = 0;
                addNumUsedUp = true;
            }
            if(Count <= NowCoinNum.Length)
            {
                int.TryParse(NowCoinNum[NowCoinNum.Length - Count].ToString(), out NowCoinNumValue);
            }
            else
            {
                NowCoinNumValue = 0;
                if (addNumUsedUp &&  Advance==0) 
                    break;
            }

            int ThisAddNum = NowCoinNumValue + AddNumValue + Advance;
            if (ThisAddNum >= 10)
            {
                StringResult = StringResult.Insert(0, (ThisAddNum % 10) + "");
                Advance = 1;
            }
            else
            {
                StringResult = StringResult.Insert(0, ThisAddNum + "");
                Advance = 0;
            }
            
        }
        return StringResult;
    }

    /// <summary>
    /// 相减两数
    /// </summary>
    /// <param name="Minuend">减数</param>
    /// <param name="Reduction">被减数</param>
    /// <param name="DifferenceValue">差值</param>
    /// <returns></returns>
    public bool SubtractionString(string Minuend, string Reduction, out string DifferenceValue)
    {

        // Computes Reduction minus Minuend. A longer Reduction counts as larger; at equal lengths,
        // digits are compared from the left, and equal values still count as subtractable. When
        // Minuend is larger, the method returns false with "0". On a non-digit input, it returns
        // false with an empty DifferenceValue.
        Minuend=Minuend.Trim();
        Reduction=Reduction.Trim();
        string StringResult = DifferenceValue = "";

        if (!isNum(Minuend) || !isNum(Reduction))
        {
            return false;
        }
        //true 可以进行相减
        bool IsSubtraction = true;

        int NowStrNum = 0;
        int ReductionNum = 0;
        //进位
        //true 需要向前x进1 false已经向前进位
        int advance = 0;
        if (Reduction.Length < Minuend.Length)
        {
            //如果被减数 小于 减数小
            IsSubtraction = false;
        }
        else if(Reduction.Length == Minuend.Length)
        {
            //如果被减数 等于 减数小 判断谁大
            for (int i = 0; i < Minuend.Length; i++)
            {
                UnityEngine.Debug.Log(int.Parse(Reduction[i] + "") < int.Parse(Minuend[i] + ""));
                if (int.Parse(Reduction[i]+"") < int.Parse(Minuend[i] + ""))
                {
                    IsSubtraction = false;
                    break;
                }
                else if(int.Parse(Reduction[i] + "") > int.Parse(Minuend[i] + ""))
                {
                    IsSubtraction = true;
                    break;
                }
            }
        }


        if (IsSubtraction)
        {
            int Count = 0;
            // Borrow subtraction from the right, stopping when Reduction runs out; Minuend digits
            // past its length count as 0. Example: "100" minus "1": 0−1 borrows to give 9, 0−1
            // borrows to give 9, and 1−1 gives 0, so the result is "099".
            while (true)
            {
                Count++;
                if (Count <= Minuend.Length)
                {
                    int.TryParse(Minuend[Minuend.Length - Count].ToString(), out NowStrNum);
                }
                else
                {
                    NowStrNum = 0;
                }
                if (Count <= Reduction.Length)
                {
                    int.TryParse(Reduction[Reduction.Length - Count].ToString(), out ReductionNum);
                }
                else
                {
                    break;
                }

                int ThisStrNum = 0;

                if (ReductionNum - advance >= NowStrNum)
                {
                    ThisStrNum = ReductionNum - advance - NowStrNum;
                    advance = 0;
                }
                else
                {
                    ThisStrNum = ReductionNum - advance + 10 - NowStrNum;
                    advance = 1;
                    //需要向前继续进1
                }


                StringResult = StringResult.Insert(0, ThisStrNum + "");
            }


        }

        // Copies from the first non-zero digit on, so "099" becomes "99"; an all-zero or empty
        // result becomes "0".
        bool hasClean = false;
        for (int i = 0; i < StringResult.Length; i++)
        {
            if (StringResult[i].ToString() != "0" | hasClean)
            {
                hasClean = true;
                DifferenceValue = DifferenceValue + StringResult[i].ToString();
            }
        }
        if (string.IsNullOrEmpty(DifferenceValue)) DifferenceValue = 0+"";

        return IsSubtraction;




    }

    /// <summary>
    /// 高精度字符串数相乘
    /// </summary>
    /// <param name="num1">被乘数（字符串）</param>
    /// <param name="num2">乘数（字符串）</param>
    /// <returns>高精度字符串乘积</returns>
    public string multipy(string num1, string num2)
    {
        // Decimal points are removed and their count kept. Digit products are summed into a[i + j
        // + 1], one pass moves carries leftward, leading zeros are stripped and then the
        // fractional digits are dropped. Example: "1.5" times "3" multiplies "15" by "3": a holds
        // 0, 3, 15, carries give 045, stripping gives 45, and dropping one digit gives "4". If the
        // dropped digits take all of it, the result is "0".
        if (num1.Equals("0") || num2.Equals("0"))
        {
            return "0";
        }

        num1 = num1.Trim();
        num2 = num2.Trim();
        int PointPosition = 0;
        DecimalPoint(num1, num2, out num1, out num2, out PointPosition);
        int length1 = num1.Length;
        int length2 = num2.Length;
        int[] a = new int[length1 + length2];
        //逆序枚举所有结果
        for (int i = length2 - 1; i >= 0; i--)  //乘数
        {
            for (int j = length1 - 1; j >= 0; j--)  //被乘数
            {
                int temp = int.Parse(num2[i].ToString()) * int.Parse(num1[j].ToString());
                a[i + j + 1] += temp;  //相加在结果数组相应位置里
            }
        }
        //第二遍遍历结果数组，把相加大于10的部分中的多余十位进位到高位
        int forward = 0;
        for (int i = a.Length - 1; i >= 0; i--)
        {
            int t = (a[i] + forward) % 10;
            forward = (a[i] + forward) / 10;
            a[i] = t;
        }
        //格式化输出结果数组中的数字
        StringBuilder builder = new StringBuilder();

        foreach (var temp in a)
        {
            builder.Append(temp);
        }

        string re = builder.ToString();
        //消除前导零
        for (; re.Length > 0 && re[0] == '0'; re = re.Substring(1)) ;
        //去掉小数部分，整数部分为空时为0
        if (PointPosition != 0)
        {
            re = re.Length > PointPosition ? re.Remove(re.Length - PointPosition) : "0";
        }

        return re;
    }

    /// <summary>
    /// 小数点相乘
    /// </summary>
    /// <param name="num1">数1</param>
    /// <param name="num2">数2</param>
    /// <param name="Str1">去除小数点的数1</param>
    /// <param name="str2">去除小数点的数2</param>
    /// <param name="Pointlength">小数点的位置</param>
    private void DecimalPoint(string num1, string num2, out string Str1, out string str2, out int Pointlength)
    {
        // Counts the characters after the first dot in each string and adds the two counts, since
        // the product has that many fractional digits; every dot is then removed. Example: "1.25"
        // and "0.5" give 3.
        Pointlength = 0;
        bool PoinrValue1 = false;
        bool PoinrValue2 = false;
        foreach (char character in num1)
        {
            if (PoinrValue1)
            {
                Pointlength = Pointlength + 1;
            }
            if (character.ToString() == "." && !PoinrValue1)
            {
                PoinrValue1 = true;
            }
        }
        foreach (char character in num2)
        {
            if (PoinrValue2)
            {
                Pointlength = Pointlength + 1;
            }
            if (character.ToString() == "." && !PoinrValue2)
            {
                PoinrValue2 = true;
            }
        }
        Str1 = num1.Replace(".", "");
        str2 = num2.Replace(".", "");

    }

    //判断是否是数字
    private bool isNum(string Change)
    {
        // True only when each character parses as an integer on its own, which rejects signs, dots
        // and spaces; an empty string passes.
        bool isV = true;

        foreach (char item in Change)
        {
            int value = 0;
            if (!int.TryParse(item.ToString(), out value))
            {
                isV = false;
                break;
            }
        }
        return isV;
    }

}
