using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows;
using System.Security.Cryptography;
using DravoRio;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace DravoRio
{
    partial class MeasureProc
    {
    }
}
