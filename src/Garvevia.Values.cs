using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Media;
using System.Globalization;

namespace SollaNor
{
    public partial class Garvevia : Form
    {
        #region General funcs

        private bool getTarifVolumeRec(byte devType, ref List<byte> dif, ref ValueStruct value)
        {
            switch (devType)
            {
                case 3://GM
                    value.titleId = 45;
                    break;
                case 4://HM
                    value.titleId = 28;
                    break;
                case 6://WWM
                case 7://WM
                case 22://CWM
                    value.titleId = 44;
                    break;
                default:
                    value.titleId = 5;
                    break;
            }
            if (dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 0) || (dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32))//тарифы от 1 до 3
                {
                    value.prefixNum = 1;
                    value.postfixNum = 1 + (dif[dif.Count - 1] >> 4);//номер тарифа
                    return true;
                }
            }
            if (dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 64) || (dif[dif.Count - 1] == 80) || (dif[dif.Count - 1] == 96))//тарифы от 1 до 3
                {
                    value.prefixNum = 2;
                    value.postfixNum = ((dif[dif.Count - 1] & (~0x40)) >> 4) + 1;//номер тарифа
                    return true;
                }
            }
            if (dif.Count == 2 && dif[dif.Count - 1] == 48)
            {
                value.titleId = 39;
            }
            return true;
        }

        private bool getTarifEnergyRec(byte devType, ref List<byte> dif, ref ValueStruct value)
        {
            switch (devType)
            {
                case 2://EM
                    value.titleId = 2;
                    break;
                case 4://HM
                    value.titleId = 4;
                    break;
                default:
                    value.titleId = 1;
                    break;
            }
            if ((devType == 4) && (dif.Count == 2) && (dif[dif.Count - 1] == 0))
                value.prefixNum = 1;
            else if ((devType == 4) && (dif.Count == 2) && (dif[dif.Count - 1] == 32))
            {
                value.prefixNum = 1;
                value.postfixNum = 3;
            }
            else if ((devType == 4) && (dif.Count == 2) && (dif[dif.Count - 1] == 64))
                value.prefixNum = 2;
            else if ((devType == 4) && (dif.Count == 2) && (dif[dif.Count - 1] == 96))
            {
                value.prefixNum = 2;
                value.postfixNum = 3;
            }
            if (devType == 2 && dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32) || (dif[dif.Count - 1] == 48))//тарифы от 1 до 3
                {
                    value.postfixNum = dif[dif.Count - 1] >> 4;//номер тарифа
                    return true;
                }
            }
            if (devType == 2 && dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 80) || (dif[dif.Count - 1] == 96) || (dif[dif.Count - 1] == 112))//тарифы от 1 до 3
                {
                    value.postfixNum = ((dif[dif.Count - 1] & (~0x40)) >> 4);//номер тарифа
                    value.titleId = 41;
                    return true;
                }
            }
            if (devType == 2 && dif.Count == 3)//дополнение
            {
                if ((dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32) || (dif[dif.Count - 1] == 48))//тарифы от 1 до 3
                {
                    value.postfixNum = 3 + (dif[dif.Count - 1] >> 4);//номер тарифа

                    if ((dif[1] & (0x40)) == 0x40)
                        value.titleId = 41;
                }
            }
            return true;
        }

        private bool getTarifReactiveEnergyRec(ref List<byte> dif, ref ValueStruct value)
        {
            value.titleId = 3;
            if (dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32) || (dif[dif.Count - 1] == 48))//тарифы от 1 до 3
                {
                    value.postfixNum = (dif[dif.Count - 1] >> 4);//номер тарифа
                    value.titleId = 3;
                    return true;
                }
            }
            if (dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 80) || (dif[dif.Count - 1] == 96) || (dif[dif.Count - 1] == 112))//тарифы от 1 до 3
                {
                    value.postfixNum = ((dif[dif.Count - 1] & (~0x40)) >> 4);//номер тарифа
                    value.titleId = 40;
                    return true;
                }
            }
            if (dif.Count == 3)//дополнение
            {
                if ((dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32) || (dif[dif.Count - 1] == 48))//тарифы от 1 до 3
                {
                    value.postfixNum = 3 + (dif[dif.Count - 1] >> 4);//номер тарифа

                    if ((dif[1] & (0x40)) == 0x40)
                        value.titleId = 40;
                }
            }
            return true;
        }

        private string getValueStr(byte devType, ref ValueStruct value)
        {
            string val = getTitleText(value.titleId);
            if (value.postfixNum > 0)
            {
                switch (devType)
                {
                    case 2://EM
                        val += string.Format("(тариф {0})", value.postfixNum);
                        break;
                    case 4://HM
                        val += string.Format("(трубопровод {0})", value.postfixNum);
                        break;
                    default:
                        val += string.Format("( {0} )", value.postfixNum);
                        break;
                }
            }
            val = val.Trim();
            value.ValStr = val;
            if (val != string.Empty)
                val += ": ";
            val += value.val + " " + getEdText(value.edId);

            return val.Trim();
        }
        #region General properties

        private string getTitleText( ushort code)
        {
            switch(code)
            {
            case 0:
                return "";
            case 1:
                return "Энергия";
            case 2:
                return "Электроэнергия";
            case 3:
                return "Реактивная энергия";
            case 4:
                return "Тепловая энергия";
            case 5:
                return "Объем";
            case 6:
                return "Масса";
            case 7:
                return "Время работы";
            case 8:
                return "Время заряда";
            case 9:
                return "Мощность";
            case 10:
                return "Объемный расход";
            case 11:
                return "Массовый расход";
            case 12:
                return "Разность температур";
            case 13:
                return "Внешняя температура";
            case 14:
                return "Давление";
            case 15:
                return "Длительность";
            case 16:
                return "Средняя длительность";
            case 17:
                return "Температура";
            case 18:
                return "Модификация устройства";
            case 20:
                return "Версия аппаратной части";
            case 19:
                return "Версия программной части";
            case 21:
                return "Состояние";
            case 22:
                return "Статус";
            case 23:
                return "Версия";
            case 24:
                return "Дата, переданная устройством";
            case 25:
                return "Время, переданное устройством";
            case 26:
                return "Уровень заряда аккумуляторной батареи";
            case 27:
                return "Уровень сигнала";
            case 28:
                return "Объем теплоносителя";
            case 29:
                return "Тепловая мощность";
            case 32:
                return "Расход теплоносителя";
            case 30:
                return "Температура на подающем трубопроводе";
            case 31:
                return "Температура на обратном трубопроводе";
            case 33:
                return "Масса водоразбора";
            case 34:
                return "Температура холодной воды";
            case 35:
                return "Температура горячей воды";
            case 36:
                return "Температура воздуха";
            case 37:
                return "Период нормальной работы";
            case 38:
                return "Период отсутствия счета";
            case 39:
                return "Объем воды по дополнительному входу";
            case 40:
                return "Реактивная энергия отпущенная";
            case 41:
                return "Электроэнергия отпущенная";
            case 42:
                return "Тепловая энергия отпущенная";
            case 43:
                return "Энергия отпущенная";
            case 44:
                return "Объем воды";
            case 45:
                return "Объем газа";
            case 46:
                return "Масса воды";
            case 47:
                return "Период запуска";
            case 48:
                return "Неизвестное значение VIB";
            case 49:
                return "Firmware ver";
            case 50:
                return "Firmware id";
            case 51:
                return "Давление в подающем трубопроводе";
            case 52:
                return "Давление в обратном трубопроводе";
            case 53:
                return "Масса воды в подающем трубопроводе";
            case 54:
                return "Масса воды в обратном трубопроводе";
            case 55:
                return "Длительность импульса";
            case 56:
                return "Вес импульса";
            case 57:
                return "Номер сборки";
            case 58:
                return "Назначение входа";
            case 59:
                return "Отчетный день";
            case 60:
                return "Флажок аварии";
            default:
                return "";
            }
        }

        private string getEdText(ushort code)
        {
            switch(code)
            {
            case 0:
                return "";
            case 1:
                return "Вт.час";
            case 2:
                return "кВт.час";
            case 3:
                return "ВАР.час";
            case 4:
                return "кВАР.час";
            case 5:
                return "Дж";
            case 6:
                return "кДж";
            case 7:
                return "кал";
            case 8:
                return "ккал";
            case 9:
                return "Гкал";
            case 10:
                return "м.куб";
            case 11:
                return "л";
            case 12:
                return "г";
            case 13:
                return "кг";
            case 14:
                return "т";
            case 15:
                return "сек";
            case 16:
                return "мин";
            case 17:
                return "час";
            case 18:
                return "дн";
            case 19:
                return "мес";
            case 20:
                return "год";
            case 21:
                return "Вт";
            case 22:
                return "Дж/час";
            case 23:
                return "Мкал";
            case 24:
                return "Мкал/час";
            case 25:
                return "м.куб/час";
            case 26:
                return "м.куб/мин";
            case 27:
                return "м.куб/сек";
            case 28:
                return "кг/час";
            case 29:
                return "°С";
            case 30:
                return "K";
            case 31:
                return "°F";
            case 32:
                return "бар";
            case 33:
                return "кг/см.кв";
            case 34:
                return "МВт.час";
            case 35:
                return "МДж";
            case 36:
                return "ГДж";
            case 37:
                return "кВт";
            case 38:
                return "МВт";
            case 39:
                return "ГВт";
            case 40:
                return "%";
            case 41:
                return "дБм";
            case 42:
                return "ГВт.час";
            case 43:
                return "мсек";
            default:
                return "";
            }
        }

        string getDevTypeNameText(byte code)
        {
            switch(code)
            {
            case 0:
                return "Другие";
            case 2:
                return "Электричество (счетчик)";
            case 3:
                return "Газ (счетчик)";
            case 4:
                return "Тепло (счетчик)";
            case 12:
                return "Тепло (счетчик)";
            case 6:
                return "Горячая вода (счетчик)";
            case 7:
                return "Вода (счетчик)";
            case 22:
                return "Холодная вода (счетчик)";
            case 32:
                return "Электричество (привод)";
            case 33:
                return "Газ (привод)";
            case 34:
                return "Вода (привод)";
            case 37:
                return "Индикатор";
            case 38:
                return "Электронный замок";
            case 24:
                return "Датчик давления";
            case 25:
                return "Счетчик импульсов";
            case 49:
                return "Концентратор";
            case 54:
                return "Радиомодем";
            case 55:
                return "Преобразователь интерфейсов";
            case 35:
            case 36:
            default:
                return "Неизвестно";
            }
        }

        private ushort calcSummFromTarifs(ref DeviceID dev, ref List<ValueStruct> vecVal)
        {
            int cnt = vecVal.Count;
            if (cnt == 0)
                return 0;
            //check abnormal values
            int i;
            for (i = 0; i != cnt; ++i)
            {
                if (vecVal[i].val != "" && vecVal[i].val.IndexOf('-') == 0)
                {
                    if (vecVal[i].titleId == 2 ||
                        vecVal[i].titleId == 1 ||
                        vecVal[i].titleId == 4 ||
                        vecVal[i].titleId == 5 ||
                        vecVal[i].titleId == 44 ||
                        vecVal[i].titleId == 45 ||
                        vecVal[i].titleId == 46 ||
                        vecVal[i].titleId == 6)
                    {
                        return 166;//significantly abnormal counters values
                    }
                }

            }

            if (dev.Type != 2)
                return 0;

            Boolean bFl = false;
            ValueStruct val = new ValueStruct();
            for (int i2 = 0; i2 != cnt; ++i2)
            {
                val = vecVal[i2];
                if (val.titleId == 2 ||
                    val.titleId == 1)
                {
                    if (val.postfixNum == 0)
                        return 0;
                    bFl = true;
                }
            }
            if (!bFl)
                return 0;

            logStr +=("   Сумма показаний по тарифам...\n");
            double valueSumm = 0;
            ushort edId = 0;
            var maxPrec = 2;
            for (int i3 = 0; i3 != cnt; ++i3)
            {
                val = vecVal[i3];
                if (val.titleId == 2 ||
                    val.titleId == 1)
                {
                    if (edId == 0)
                        edId = val.edId;
                    if (edId != 0 && !calcValueToEdId(edId, ref val))
                        return 181;
                    //calc max
                    var precise = getMaxPrecise(val.val, val.val);
                    if (precise > maxPrec)
                    {
                        maxPrec = precise;
                    }
                    double curVal;
                    try
                    {
                        curVal = Convert.ToDouble(val.val, CultureInfo.InvariantCulture); // to get exact like "0.33"
                    }
                    catch (Exception)
                    {
                        return 181;
                    }
                    valueSumm += curVal;
                }
            } // for

            val.val = valueSumm.ToString(CultureInfo.InvariantCulture);
            val.edId = edId;
            val.postfixNum = 0;
            val.prefixNum = 0;
            val.titleId = 2;
            vecVal.Add(val);

            return 0;
        }

        private bool calcValueToEdId(ushort edId, ref ValueStruct val)
        {
            double curVal;
            Boolean bChange, Return;
            try
            {
                curVal = Convert.ToDouble(val.val, CultureInfo.InvariantCulture);

            }
            catch (Exception Ex)
            {
                Return = false;
                return Return;
            }
            bChange = false;
            switch(edId)
            {
                case 5://Дж
                    switch (val.edId)
                    {
                        case 6:
                            curVal *= 1000;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 1:
                            curVal *= 3600;
                            bChange = true;
                            break;
                        case 2:
                            curVal = curVal * 3600 * 1000;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal * 3600 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 3600 * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 7:
                            curVal *= 4.1868;
                            bChange = true;
                            break;
                        case 8:
                            curVal = curVal * 4.1868 * 1000;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal * 4.1868 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 4.1868 * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 6://кДж
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case 1:
                            curVal = (curVal * 3600) / 1000;
                            bChange = true;
                            break;
                        case 2:
                            curVal = curVal * 3600;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal * 3600 * 1000;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 3600 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 7:
                            curVal = (curVal * 4.1868) / 1000;
                            bChange = true;
                            break;
                        case 8:
                            curVal = curVal * 4.1868;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal * 4.1868 * 1000;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 4.1868 * 1000 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 35://МДж
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case 1:
                            curVal = (curVal * 3600) / 1e6;
                            bChange = true;
                            break;
                        case 2:
                            curVal = (curVal * 3600) / 1000;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal * 3600;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 3600 * 1000;
                            bChange = true;
                            break;
                        case 7:
                            curVal = (curVal * 4.1868) / 1e6;
                            bChange = true;
                            break;
                        case 8:
                            curVal = (curVal * 4.1868) / 1000;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal * 4.1868;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 4.1868 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 36://ГДж
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal / 1e9;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case 1:
                            curVal = (curVal * 3600) / 1e9;
                            bChange = true;
                            break;
                        case 2:
                            curVal = (curVal * 3600) / 1e6;
                            bChange = true;
                            break;
                        case 34:
                            curVal = (curVal * 3600) / 1000;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 3600;
                            bChange = true;
                            break;
                        case 7:
                            curVal = (curVal * 4.1868) / 1e9;
                            bChange = true;
                            break;
                        case 8:
                            curVal = (curVal * 4.1868) / 1e6;
                            bChange = true;
                            break;
                        case 23:
                            curVal = (curVal * 4.1868) / 1000;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 4.1868;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 1://Вт.час
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal * 0.00027778;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal * 0.27778;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 277.777778;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 277777.7777778;
                            bChange = true;
                            break;
                        case 2:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 7:
                            curVal = curVal * 1.163 / 1000;
                            bChange = true;
                            break;
                        case 8:
                            curVal = curVal * 1.163;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal * 1.163 * 1000;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 1.163 * 1000 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 2://кВт.час
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal * 0.00027778 / 1000;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal * 0.27778 / 1000;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 277.777778 / 1000;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 277777.7777778 / 1000;
                            bChange = true;
                            break;
                        case 1:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case 7:
                            curVal = curVal * 1.163 / 1e6;
                            bChange = true;
                            break;
                        case 8:
                            curVal = curVal * 1.163 / 1000;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal * 1.163;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 1.163 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 34://МВт.час
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal * 0.00027778 / 1e6;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal * 0.27778 / 1e6;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 277.777778 / 1e6;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 277777.7777778 / 1e6;
                            bChange = true;
                            break;
                        case 1:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case 2:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case 7:
                            curVal = curVal * 1.163 / 1e9;
                            bChange = true;
                            break;
                        case 8:
                            curVal = curVal * 1.163 / 1e6;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal * 1.163 / 1000;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 1.163;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 42://ГВт.час
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal * 0.00027778 / 1e9;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal * 0.27778 / 1e9;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 277.777778 / 1e9;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 277777.7777778 / 1e9;
                            bChange = true;
                            break;
                        case 1:
                            curVal = curVal / 1e9;
                            bChange = true;
                            break;
                        case 2:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case 7:
                            curVal = curVal * 1.163 / 1e12;
                            bChange = true;
                            break;
                        case 8:
                            curVal = curVal * 1.163 / 1e9;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal * 1.163 / 1e6;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 1.163 / 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 7://кал
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal * 0.239;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal * 0.239 * 1000;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 0.239 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 0.239 * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 1:
                            curVal = curVal * 859.5;
                            bChange = true;
                            break;
                        case 2:
                            curVal = curVal * 859.5 * 1000;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal * 859.5 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 859.5 * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 8:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 8://ккал
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal * 0.239 / 1000;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal * 0.239;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 0.239 * 1000;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 0.239 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 1:
                            curVal = curVal * 859.5 / 1000;
                            bChange = true;
                            break;
                        case 2:
                            curVal = curVal * 859.5;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal * 859.5 * 1000;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 859.5 * 1000 * 1000;
                            bChange = true;
                            break;
                        case 7:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 23://Мкал
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal * 0.239 / 1e6;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal * 0.239 / 1000;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 0.239;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 0.239 * 1000;
                            bChange = true;
                            break;
                        case 1:
                            curVal = curVal * 859.5 / 1e6;
                            bChange = true;
                            break;
                        case 2:
                            curVal = curVal * 859.5 / 1000;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal * 859.5;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 859.5 * 1000;
                            bChange = true;
                            break;
                        case 7:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case 8:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case 9:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 9://Гкал
                    switch (val.edId)
                    {
                        case 5:
                            curVal = curVal * 0.239 / 1e9;
                            bChange = true;
                            break;
                        case 6:
                            curVal = curVal * 0.239 / 1e6;
                            bChange = true;
                            break;
                        case 35:
                            curVal = curVal * 0.239 / 1000;
                            bChange = true;
                            break;
                        case 36:
                            curVal = curVal * 0.239;
                            bChange = true;
                            break;
                        case 1:
                            curVal = curVal * 859.5 / 1e9;
                            bChange = true;
                            break;
                        case 2:
                            curVal = curVal * 859.5 / 1e6;
                            bChange = true;
                            break;
                        case 34:
                            curVal = curVal * 859.5 / 1000;
                            bChange = true;
                            break;
                        case 42:
                            curVal = curVal * 859.5;
                            bChange = true;
                            break;
                        case 7:
                            curVal = curVal / 1e9;
                            bChange = true;
                            break;
                        case 8:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case 23:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                case 11://л
                    if (val.edId == Ed_m3)
                    {
                        curVal *= 1000;
                        bChange = true;
                    }
                    break;
                case 10://м.куб
                    if (val.edId == Ed_l)
                    {
                        curVal /= 1000;
                        bChange = true;
                    }
                    break;
                default:
                    return true;
            }
            if (bChange)
            {
                val.val = curVal.ToString(CultureInfo.InvariantCulture);
                val.edId = edId;
            }
            return true;
        }

        private int getMaxPrecise(String val1, string val2)
        {
            int p1 = val1.IndexOf('.');
            int len1 = p1 >= 0 ? val1.Length - p1 - 1 :0;
            int p2 = val2.IndexOf('.');
            int len2 = p2 >= 0 ? val2.Length - p2 - 1 : 0;
            return (len1 > len2) ? len1 : len2;
        }
        #endregion

        #endregion

        #region PUBLIC CONFIG METHODS
        public static string ConvertTypeToString(byte type)
        {
            var str = "???";
            switch (type)
            {
                case 2:
                    str = "EM";
                    break;
                case 3:
                    str = "GM";
                    break;
                case 4:
                    str = "HM";
                    break;
                case 6:
                    str = "WWM";
                    break;
                case 7:
                    str = "WM";
                    break;
                case 25:
                    str = "PM";
                    break;
                case 22:
                    str = "CWM";
                    break;
                case 49:
                    str = "MUC";
                    break;
                case 54:
                    str = "MU?";
                    break;
                case 55:
                    str = "IC";
                    break;
            }
            return str;
        }

        public static byte ConvertStringToType(string stype)
        {
            byte type = 0xff;
            if (stype == "CWM")
            {
                type = 22;
            }

            switch (stype)
            {
                case "CWM":
                    type = 22;
                    break;
                case "WWM":
                    type = 6;
                    break;
                case "WM":
                    type = 7;
                    break;
                case "EM":
                    type = 2;
                    break;
                case "GM":
                    type = 3;
                    break;
                case "HM":
                    type = 4;
                    break;
                case "PM":
                    type = 25;
                    break;
                case "MUC":
                    type = 49;
                    break;
                case "IC":
                    type = 55;
                    break;
            }
            return type;
        }

        public void AddToTempList(TempDev dev)
        {
            var items = new string[6];
            TemDevList.Add(dev);
            items[0] = ConvertTypeToString(dev.Device.Type);
            items[1] = String.Format("{0:X8}", dev.Device.Id);
            items[2] = Convert.ToString(dev.Device.Version);
            items[3] = ManToString(dev.Device.Man);
            items[4] = Convert.ToString(dev.RSSI);
            var v = new ListViewItem(items);
            v.Tag = dev;
            TempView.Items.Add(v);
        }

        private void AddToDevView(TempDev dev)
        {
            var items = new string[8];
            items[0] = dev.Index.ToString();
            items[4] = ManToString(dev.Device.Man);
            items[2] = String.Format("{0:X8}", dev.Device.Id);
            items[3] = Convert.ToString(dev.Device.Version);
            items[1] = ConvertTypeToString(dev.Device.Type);
            var v = new ListViewItem(items);
            v.Tag = dev;
            DevView.Items.Add(v);
            txtDevCount.Text = DevView.Items.Count.ToString();
            txtDevCount.Refresh();
        }

        private void AddToSlaveView(TempDev dev)
        {
            var items = new string[2];
            items[0] = String.Format("{0:X8}", dev.Device.Id);
            items[1] = (dev.RSSI & 0x01) == 0x01 ? "RS485" : "RF";
            ListViewItem v = new ListViewItem(items);
            v.Tag = dev;
            SlaveView.Items.Add(v);
        }


        public void AddToItfList(ItfDevice dev)
        {
            string[] items = new string[8];
            items[0] = DevIndex.ToString();
            items[1] = DevTypeBox.Items[dev.dev_type].ToString();
            items[2] = String.Format("{0:X8}", dev.serial);
            items[3] = String.Format("{0}", dev.Version);
            items[4] = ManToString(dev.Man);
            items[5] = DevItfBox.Items[dev.itf_type].ToString();
            items[6] = dev.net_adr.ToString();
            items[7] = dev.uart_bdr.ToString();
            ListViewItem v = new ListViewItem(items);
            v.Tag = dev;
            ItfView.Items.Add(v);
        }

        #endregion
    }
}
