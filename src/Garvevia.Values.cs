/*
 * Turns decoded meter records into readable values and fills the form's device lists. The
 * tariff-record helpers set the title, prefix and postfix numbers of one ValueStruct from the
 * device type and the dif bytes. getValueStr then builds the display line from those fields
 * through getTitleText and getEdText. calcSummFromTarifs checks a list of such values for negative
 * counters and, for Dev_Electro, appends a total of the per-tariff energy values after
 * calcValueToEdId has moved each into the first entry's unit. The static type/string converters
 * and the AddTo methods put device rows into the list views, keeping each source object in the
 * row's Tag.
 */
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

        /// <summary>
        /// Picks a volume title from the device type, then, for a two-byte dif, reads a tariff
        /// number from the last byte into postfixNum and a group number into prefixNum. It only
        /// writes fields for the patterns it matches. Any other prefixNum or postfixNum keeps the
        /// value it had on entry, so callers should pass a freshly initialised ValueStruct. A dif
        /// of any other length gets only the title. Index reads happen only after a Count check, so
        /// an empty list reaches none of them.
        /// </summary>
        private bool getTarifVolumeRec(byte devType, ref List<byte> dif, ref ValueStruct value)
        {
            // The title is set first and the dif checks below may overwrite it. Only the last-byte
            // value 48 does, so a record can leave with a device-specific title even when no
            // tariff pattern matched.
            switch (devType)
            {
                case Dev_Gas://GM
                    value.titleId = Title_GasVolume;
                    break;
                case Dev_Teplo://HM
                    value.titleId = Title_CoolantVolume;
                    break;
                // The three water device types fall through to one shared water-volume title.
                // Getting a separate label for any of them means splitting this group.
                case Dev_GorVoda://WWM
                case Dev_Voda://WM
                case Dev_HolVoda://CWM
                    value.titleId = Title_WaterVolume;
                    break;
                // Dev_Teplo1 and every type not listed here get the generic volume title,
                // including Dev_Teplo1 even though getDevTypeNameText gives it the same name as
                // Dev_Teplo.
                default:
                    value.titleId = Title_Volume;
                    break;
            }
            // This first group covers last-byte values 0, 16 and 32, where bit 0x40 is clear. They
            // map to prefixNum 1 and tariffs 1 to 3.
            if (dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 0) || (dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32))//тарифы от 1 до 3
                {
                    value.prefixNum = 1;
                    // The high nibble plus one gives the tariff. For 0 it is 1 + 0 = 1, for 16 it
                    // is 1 + 1 = 2, and for 32 it is 1 + 2 = 3.
                    value.postfixNum = 1 + (dif[dif.Count - 1] >> 4);//номер тарифа
                    return true;
                }
            }
            // This second group covers 64, 80 and 96, which are the first group's values with bit
            // 0x40 set. They map to prefixNum 2 with the same tariff numbering.
            if (dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 64) || (dif[dif.Count - 1] == 80) || (dif[dif.Count - 1] == 96))//тарифы от 1 до 3
                {
                    value.prefixNum = 2;
                    // Bit 0x40 is masked off before the shift so that the tariff lines up with the
                    // first group. For 80, 80 & ~0x40 = 16, then 16 >> 4 = 1 and + 1 gives tariff
                    // 2. For 96 the result is 3, and for 64 it is 1.
                    value.postfixNum = ((dif[dif.Count - 1] & (~0x40)) >> 4) + 1;//номер тарифа
                    return true;
                }
            }
            // The value 48 matched neither group above. It keeps prefixNum and postfixNum as they
            // were and replaces the device title with the additional-input volume title.
            if (dif.Count == 2 && dif[dif.Count - 1] == 48)
            {
                value.titleId = Title_VolumeAdditionIn;
            }
            // Returns true on every path, so the result never signals an unrecognised dif. Callers
            // can only tell what matched from the fields that were changed.
            return true;
        }

        /// <summary>
        /// Sets an energy title from the device type, then reads the last dif byte in a way that
        /// depends on that type. For Dev_Teplo it sets prefixNum and sometimes postfixNum. For
        /// Dev_Electro it sets a tariff in postfixNum and can switch the title to the reverse
        /// electro-energy title. Any other device type gets only the title. As with the volume
        /// helper, fields it doesn't match keep their incoming values, and the method returns true
        /// on every path.
        /// </summary>
        private bool getTarifEnergyRec(byte devType, ref List<byte> dif, ref ValueStruct value)
        {
            switch (devType)
            {
                case Dev_Electro://EM
                    value.titleId = Title_ElectroEnergy;
                    break;
                case Dev_Teplo://HM
                    value.titleId = Title_TermalEnergy;
                    break;
                default:
                    value.titleId = Title_Energy;
                    break;
            }
            // This chain applies only to Dev_Teplo with a two-byte dif. Values 0 and 32 give
            // prefixNum 1, and values 64 and 96 give prefixNum 2. 32 and 96 also set postfixNum 3,
            // which getValueStr shows as "(трубопровод 3)". Other values, such as 16, leave both
            // numbers unchanged.
            if ((devType == Dev_Teplo) && (dif.Count == 2) && (dif[dif.Count - 1] == 0))
                value.prefixNum = 1;
            else if ((devType == Dev_Teplo) && (dif.Count == 2) && (dif[dif.Count - 1] == 32))
            {
                value.prefixNum = 1;
                // Only the 32 and 96 cases set a postfix. The 0 and 64 cases leave postfixNum as
                // passed in, so with a zeroed struct getValueStr prints no bracket for them.
                value.postfixNum = 3;
            }
            else if ((devType == Dev_Teplo) && (dif.Count == 2) && (dif[dif.Count - 1] == 64))
                value.prefixNum = 2;
            else if ((devType == Dev_Teplo) && (dif.Count == 2) && (dif[dif.Count - 1] == 96))
            {
                value.prefixNum = 2;
                value.postfixNum = 3;
            }
            // For Dev_Electro, a two-byte dif with last byte 16, 32 or 48 is a forward tariff. The
            // value 0 is not in the list and leaves postfixNum untouched.
            if (devType == Dev_Electro && dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32) || (dif[dif.Count - 1] == 48))//тарифы от 1 до 3
                {
                    // Unlike the volume helper there is no +1 here, so the high nibble is the
                    // tariff itself. 16 gives 1, 32 gives 2 and 48 gives 3.
                    value.postfixNum = dif[dif.Count - 1] >> 4;//номер тарифа
                    return true;
                }
            }
            // The values 80, 96 and 112 are the forward tariff bytes with bit 0x40 set. They
            // produce the same tariff numbers under the reverse electro-energy title.
            if (devType == Dev_Electro && dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 80) || (dif[dif.Count - 1] == 96) || (dif[dif.Count - 1] == 112))//тарифы от 1 до 3
                {
                    // Masking 0x40 first keeps the numbering aligned with the forward case. For
                    // 112, 112 & ~0x40 = 48, and 48 >> 4 gives tariff 3. 80 gives 1 and 96 gives
                    // 2.
                    value.postfixNum = ((dif[dif.Count - 1] & (~0x40)) >> 4);//номер тарифа
                    value.titleId = Title_ElectroEnergyRev;
                    return true;
                }
            }
            // With three dif bytes the last byte still carries 16, 32 or 48, but the tariff is
            // moved up by three. Here the reverse flag is read from the middle byte instead of the
            // last one.
            if (devType == Dev_Electro && dif.Count == 3)//дополнение
            {
                if ((dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32) || (dif[dif.Count - 1] == 48))//тарифы от 1 до 3
                {
                    // For a last byte of 32, 3 + (32 >> 4) = 5, so three-byte records give tariffs
                    // 4 to 6 and never overlap the two-byte tariffs 1 to 3.
                    value.postfixNum = 3 + (dif[dif.Count - 1] >> 4);//номер тарифа

                    // dif[1] is the middle byte when Count is 3. If its 0x40 bit is set the title
                    // becomes the reverse one; otherwise the Title_ElectroEnergy set by the switch
                    // stays.
                    if ((dif[1] & (0x40)) == 0x40)
                        value.titleId = Title_ElectroEnergyRev;
                }
            }
            // A three-byte record whose last byte is not 16, 32 or 48 keeps the electro title and
            // its old postfixNum, and still returns true.
            return true;
        }

        /// <summary>
        /// Applies the same tariff decoding as the Dev_Electro part of getTarifEnergyRec, but for
        /// reactive energy and with no device-type check. A two-byte dif gives tariffs 1 to 3,
        /// forward or reverse. A three-byte dif gives tariffs 4 to 6, with the reverse flag taken
        /// from bit 0x40 of dif[1]. prefixNum is never touched, and the method returns true on
        /// every path.
        /// </summary>
        private bool getTarifReactiveEnergyRec(ref List<byte> dif, ref ValueStruct value)
        {
            // The forward reactive title is the default. It stays whenever no reverse pattern
            // matches, including for a dif of any length other than 2 or 3.
            value.titleId = Title_ReactiveEnergy;
            if (dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32) || (dif[dif.Count - 1] == 48))//тарифы от 1 до 3
                {
                    value.postfixNum = (dif[dif.Count - 1] >> 4);//номер тарифа
                    value.titleId = Title_ReactiveEnergy;
                    return true;
                }
            }
            if (dif.Count == 2)//без доп. байтов
            {
                if ((dif[dif.Count - 1] == 80) || (dif[dif.Count - 1] == 96) || (dif[dif.Count - 1] == 112))//тарифы от 1 до 3
                {
                    // For 96, 96 & ~0x40 = 32, and 32 >> 4 gives tariff 2 under the reverse
                    // reactive title. 80 gives 1 and 112 gives 3.
                    value.postfixNum = ((dif[dif.Count - 1] & (~0x40)) >> 4);//номер тарифа
                    value.titleId = Title_ReactiveEnergyRev;
                    return true;
                }
            }
            if (dif.Count == 3)//дополнение
            {
                if ((dif[dif.Count - 1] == 16) || (dif[dif.Count - 1] == 32) || (dif[dif.Count - 1] == 48))//тарифы от 1 до 3
                {
                    // For a three-byte dif ending in 48, the tariff is 3 + 3 = 6.
                    value.postfixNum = 3 + (dif[dif.Count - 1] >> 4);//номер тарифа

                    // The reverse title depends only on the middle byte's 0x40 bit. The last byte
                    // then only sets the tariff number.
                    if ((dif[1] & (0x40)) == 0x40)
                        value.titleId = Title_ReactiveEnergyRev;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the display line "title(postfix): value unit" from a ValueStruct. As a side
        /// effect it stores the bracketed title alone in value.ValStr, which is why value is passed
        /// by ref. devType only decides which word goes inside the bracket.
        /// </summary>
        private string getValueStr(byte devType, ref ValueStruct value)
        {
            // An unknown titleId maps to an empty string here, which changes the output format
            // further down.
            string val = getTitleText(value.titleId);
            // A postfixNum of zero means no tariff or pipe number, so no bracket is appended. A
            // negative postfixNum also skips the bracket.
            if (value.postfixNum > 0)
            {
                switch (devType)
                {
                    case Dev_Electro://EM
                        val += string.Format("(тариф {0})", value.postfixNum);
                        break;
                    case Dev_Teplo://HM
                        val += string.Format("(трубопровод {0})", value.postfixNum);
                        break;
                    default:
                        // Device types other than Dev_Electro and Dev_Teplo show the bare number
                        // in spaced brackets. For a water meter with postfix 2 this gives "Объем
                        // воды( 2 )".
                        val += string.Format("( {0} )", value.postfixNum);
                        break;
                }
            }
            val = val.Trim();
            // ValStr gets the label before the value and unit are appended. For an electro
            // tariff-2 value it holds "Электроэнергия(тариф 2)".
            value.ValStr = val;
            // The ": " separator is added only when there is a label. A record with an unknown
            // title prints just "value unit" and does not start with a colon.
            if (val != string.Empty)
                val += ": ";
            // Example: Title_ElectroEnergy, postfix 2, val "12.5" and Ed_kWh give
            // "Электроэнергия(тариф 2): 12.5 кВт.час". If the unit maps to an empty string, a
            // trailing space is left, and the final Trim removes it.
            val += value.val + " " + getEdText(value.edId);

            return val.Trim();
        }
        #region General properties

        /// <summary>
        /// Maps a title id to its Russian label. Title_None and any id not listed both give an
        /// empty string, which getValueStr reads as "no label". Case labels must stay distinct
        /// constants, so a new title needs its own constant value before it can be added here.
        /// </summary>
        private string getTitleText( ushort code)
        {
            switch(code)
            {
            case Title_None:
                return "";
            case Title_Energy:
                return "Энергия";
            case Title_ElectroEnergy:
                return "Электроэнергия";
            case Title_ReactiveEnergy:
                return "Реактивная энергия";
            case Title_TermalEnergy:
                return "Тепловая энергия";
            case Title_Volume:
                return "Объем";
            case Title_Mass:
                return "Масса";
            case Title_TimeWorking:
                return "Время работы";
            case Title_TimeCharging:
                return "Время заряда";
            case Title_Power:
                return "Мощность";
            case Title_VolumeFlowRate:
                return "Объемный расход";
            case Title_MassFlowRate:
                return "Массовый расход";
            case Title_TempDiff:
                return "Разность температур";
            case Title_TempExternal:
                return "Внешняя температура";
            case Title_Pressure:
                return "Давление";
            case Title_Duration:
                return "Длительность";
            case Title_DurationAver:
                return "Средняя длительность";
            case Title_Temp:
                return "Температура";
            case Title_DeviceModification:
                return "Модификация устройства";
            case Title_HardwareVer:
                return "Версия аппаратной части";
            case Title_SoftwareVer:
                return "Версия программной части";
            case Title_State:
                return "Состояние";
            case Title_Status:
                return "Статус";
            case Title_Version:
                return "Версия";
            case Title_DateDevTransmit:
                return "Дата, переданная устройством";
            case Title_TimeDevTransmit:
                return "Время, переданное устройством";
            case Title_BatChargeLevel:
                return "Уровень заряда аккумуляторной батареи";
            case Title_SignalLevel:
                return "Уровень сигнала";
            case Title_CoolantVolume:
                return "Объем теплоносителя";
            case Title_TermalPower:
                return "Тепловая мощность";
            case Title_CoolantFlowRate:
                return "Расход теплоносителя";
            case Title_TempFlow:
                return "Температура на подающем трубопроводе";
            case Title_TempReturn:
                return "Температура на обратном трубопроводе";
            case Title_MassOfDemand:
                return "Масса водоразбора";
            case Title_TempColWater:
                return "Температура холодной воды";
            case Title_TempHotWater:
                return "Температура горячей воды";
            case Title_TempAir:
                return "Температура воздуха";
            case Title_PeriodNormalWork:
                return "Период нормальной работы";
            case Title_PeriodNotCalc:
                return "Период отсутствия счета";
            case Title_VolumeAdditionIn:
                return "Объем воды по дополнительному входу";
            case Title_ReactiveEnergyRev:
                return "Реактивная энергия отпущенная";
            case Title_ElectroEnergyRev:
                return "Электроэнергия отпущенная";
            case Title_TermalEnergyRev:
                return "Тепловая энергия отпущенная";
            case Title_EnergyRev:
                return "Энергия отпущенная";
            case Title_WaterVolume:
                return "Объем воды";
            case Title_GasVolume:
                return "Объем газа";
            case Title_WaterMass:
                return "Масса воды";
            case Title_PeriodPowerUp:
                return "Период запуска";
            case Title_UnknownVIF:
                return "Неизвестное значение VIB";
            case Title_FirmwareVer:
                return "Firmware ver";
            case Title_FirmwareId:
                return "Firmware id";
            case Title_PressureFlow:
                return "Давление в подающем трубопроводе";
            case Title_PressureReturn:
                return "Давление в обратном трубопроводе";
            case Title_WaterMassFlow:
                return "Масса воды в подающем трубопроводе";
            case Title_WaterMassReturn:
                return "Масса воды в обратном трубопроводе";
            case Title_ImpDuration:
                return "Длительность импульса";
            case Title_ImpWeight:
                return "Вес импульса";
            case Title_AsseblyNum:
                return "Номер сборки";
            case Title_InpAssignment:
                return "Назначение входа";
            case Title_ReportDay:
                return "Отчетный день";
            case Title_Alarm:
                return "Флажок аварии";
            // An unknown id yields an empty string instead of an error. A title constant left out
            // of this switch shows up as a line without its label.
            default:
                return "";
            }
        }

        /// <summary>
        /// Maps a unit id to its Russian abbreviation. Ed_None and unknown ids both return an empty
        /// string, so the value prints without a unit. calcValueToEdId uses the same unit ids as
        /// its conversion keys.
        /// </summary>
        private string getEdText(ushort code)
        {
            switch(code)
            {
            case Ed_None:
                return "";
            case Ed_Wh:
                return "Вт.час";
            case Ed_kWh:
                return "кВт.час";
            case Ed_VARh:
                return "ВАР.час";
            case Ed_kVARh:
                return "кВАР.час";
            case Ed_J:
                return "Дж";
            case Ed_kJ:
                return "кДж";
            case Ed_Kal:
                return "кал";
            case Ed_kKal:
                return "ккал";
            case Ed_GKal:
                return "Гкал";
            case Ed_m3:
                return "м.куб";
            case Ed_l:
                return "л";
            case Ed_g:
                return "г";
            case Ed_kg:
                return "кг";
            case Ed_t:
                return "т";
            case Ed_sec:
                return "сек";
            case Ed_min:
                return "мин";
            case Ed_hour:
                return "час";
            case Ed_day:
                return "дн";
            case Ed_mounth:
                return "мес";
            case Ed_year:
                return "год";
            case Ed_W:
                return "Вт";
            case Ed_Jh:
                return "Дж/час";
            case Ed_MKal:
                return "Мкал";
            case Ed_MKalh:
                return "Мкал/час";
            case Ed_m3h:
                return "м.куб/час";
            case Ed_m3m:
                return "м.куб/мин";
            case Ed_m3s:
                return "м.куб/сек";
            case Ed_kgh:
                return "кг/час";
            case Ed_gradC:
                return "°С";
            case Ed_gradK:
                return "K";
            case Ed_gradF:
                return "°F";
            case Ed_bar:
                return "бар";
            case Ed_kgcm2:
                return "кг/см.кв";
            case Ed_MWh:
                return "МВт.час";
            case Ed_MJ:
                return "МДж";
            case Ed_GJ:
                return "ГДж";
            case Ed_kW:
                return "кВт";
            case Ed_MW:
                return "МВт";
            case Ed_GW:
                return "ГВт";
            case Ed_proc:
                return "%";
            case Ed_dBm:
                return "дБм";
            case Ed_GWh:
                return "ГВт.час";
            case Ed_msec:
                return "мсек";
            // Unlisted unit ids return an empty string, matching the Ed_None case.
            default:
                return "";
            }
        }

        /// <summary>
        /// Maps a device type byte to a Russian display name. Unlisted codes return "Неизвестно".
        /// </summary>
        string getDevTypeNameText(byte code)
        {
            switch(code)
            {
            case Dev_Other:
                return "Другие";
            case Dev_Electro:
                return "Электричество (счетчик)";
            case Dev_Gas:
                return "Газ (счетчик)";
            case Dev_Teplo:
                return "Тепло (счетчик)";
            // Dev_Teplo1 shares the Dev_Teplo label, so the two types look the same wherever this
            // name is shown.
            case Dev_Teplo1:
                return "Тепло (счетчик)";
            case Dev_GorVoda:
                return "Горячая вода (счетчик)";
            case Dev_Voda:
                return "Вода (счетчик)";
            case Dev_HolVoda:
                return "Холодная вода (счетчик)";
            case Dev_Electro_Privod:
                return "Электричество (привод)";
            case Dev_Gas_Privod:
                return "Газ (привод)";
            case Dev_Voda_Privod:
                return "Вода (привод)";
            case Dev_Indicator:
                return "Индикатор";
            case Dev_Zamok:
                return "Электронный замок";
            case Dev_Pressure_Sensor:
                return "Датчик давления";
            case Dev_Impulse_Counter:
                return "Счетчик импульсов";
            case Dev_MUC:
                return "Концентратор";
            case Dev_RadioModem:
                return "Радиомодем";
            case Dev_Convertor:
                return "Преобразователь интерфейсов";
            // These two literal codes fall through to the default and get the same "unknown" name
            // as any other unlisted value.
            case 35:
            case 36:
            default:
                return "Неизвестно";
            }
        }

        /// <summary>
        /// Checks a device's value list and, for Dev_Electro, appends a total of the per-tariff
        /// energy readings. It returns a ushort status: 0 when the list was left as it was or a
        /// total was added, Err_Value when a counter reading is negative, and
        /// Err_Numeric_Data_Format when a reading can't be parsed. The only shared state it touches
        /// is logStr.
        /// </summary>
        private ushort calcSummFromTarifs(ref DeviceID dev, ref List<ValueStruct> vecVal)
        {
            int cnt = vecVal.Count;
            // An empty list returns success without any checks or log output.
            if (cnt == 0)
                return 0;
            //check abnormal values
            int i;
            // The negative check runs over the whole list for every device type, before the
            // Dev_Electro gate below.
            for (i = 0; i != cnt; ++i)
            {
                // A value counts as negative only when its first character is '-'. "-5.2" is
                // caught, while "5-2" and empty strings pass.
                if (vecVal[i].val != "" && vecVal[i].val.IndexOf('-') == 0)
                {
                    // Only accumulating quantities (energies, volumes, masses) are checked. A
                    // negative reading such as a temperature, flow rate or reactive energy is
                    // allowed through.
                    if (vecVal[i].titleId == Title_ElectroEnergy ||
                        vecVal[i].titleId == Title_Energy ||
                        vecVal[i].titleId == Title_TermalEnergy ||
                        vecVal[i].titleId == Title_Volume ||
                        vecVal[i].titleId == Title_WaterVolume ||
                        vecVal[i].titleId == Title_GasVolume ||
                        vecVal[i].titleId == Title_WaterMass ||
                        vecVal[i].titleId == Title_Mass)
                    {
                        // A single negative counter anywhere in the list fails the whole list, and
                        // nothing is appended.
                        return Err_Value;//significantly abnormal counters values
                    }
                }

            }

            // Devices other than Dev_Electro stop here with success. Only electricity meters get
            // the appended total.
            if (dev.Type != Dev_Electro)
                return 0;

            Boolean bFl = false;
            ValueStruct val = new ValueStruct();
            // The sum is built only if at least one ElectroEnergy or Energy entry exists and all
            // of them carry a tariff number. One entry with postfixNum 0 cancels the sum.
            for (int i2 = 0; i2 != cnt; ++i2)
            {
                val = vecVal[i2];
                if (val.titleId == Title_ElectroEnergy ||
                    val.titleId == Title_Energy)
                {
                    // A postfixNum of 0 marks a value that is already a total. That includes the
                    // entry this method appends, so calling it twice on the same list does not add
                    // a second total.
                    if (val.postfixNum == 0)
                        return 0;
                    bFl = true;
                }
            }
            if (!bFl)
                return 0;

            // This log line is written only when a total is about to be computed. The earlier
            // early exits leave logStr unchanged.
            logStr +=("   Сумма показаний по тарифам...\n");
            double valueSumm = 0;
            // A zero edId means no target unit has been chosen yet. It is filled in from the first
            // energy entry.
            ushort edId = 0;
            var maxPrec = 2;
            // This pass adds up every ElectroEnergy and Energy entry. Reverse-energy titles are
            // not in the test, so returned energy never goes into the total.
            for (int i3 = 0; i3 != cnt; ++i3)
            {
                val = vecVal[i3];
                if (val.titleId == Title_ElectroEnergy ||
                    val.titleId == Title_Energy)
                {
                    // The first energy entry's unit becomes the target unit for all the others.
                    // For example, with 1.5 kWh then 2000 Wh, the target is Ed_kWh and the second
                    // entry becomes 2.
                    if (edId == 0)
                        edId = val.edId;
                    // calcValueToEdId returns false only when the string doesn't parse, and that
                    // is reported as a format error before any total is added. If a unit can't be
                    // converted, for example volume against energy, the call still returns true
                    // and the raw number is added.
                    if (edId != 0 && !calcValueToEdId(edId, ref val))
                        return Err_Numeric_Data_Format;
                    //calc max
                    var precise = getMaxPrecise(val.val, val.val);
                    if (precise > maxPrec)
                    {
                        maxPrec = precise;
                    }
                    double curVal;
                    try
                    {
                        // Parsing with the invariant culture needs '.' as the decimal separator
                        // whatever the PC's regional settings, which keeps the sum the same on
                        // every machine.
                        curVal = Convert.ToDouble(val.val, CultureInfo.InvariantCulture); // to get exact like "0.33"
                    }
                    catch (Exception)
                    {
                        // A value that can't be parsed after conversion ends the method without
                        // appending anything.
                        return Err_Numeric_Data_Format;
                    }
                    // In the kWh example above, valueSumm becomes 1.5 + 2 = 3.5.
                    valueSumm += curVal;
                }
            } // for

            val.val = valueSumm.ToString(CultureInfo.InvariantCulture);
            val.edId = edId;
            // Clearing postfixNum and prefixNum makes getValueStr print the total without a
            // bracket. It also makes the check above see it as a total on any later call.
            val.postfixNum = 0;
            val.prefixNum = 0;
            val.titleId = Title_ElectroEnergy;
            // The total is appended at the end of the list, so it follows all the tariff rows in
            // display order.
            vecVal.Add(val);

            return 0;
        }

        /// <summary>
        /// Converts val.val from unit val.edId into the target unit edId. The result is written
        /// back into val as an invariant-culture string, and val.edId is set to the target. It
        /// returns false only when val.val doesn't parse. An unknown target, an unknown source, the
        /// same unit on both sides, or a mix of energy and volume units all leave val unchanged and
        /// return true, so a true result doesn't mean the units now match.
        /// </summary>
        private bool calcValueToEdId(ushort edId, ref ValueStruct val)
        {
            double curVal;
            Boolean bChange, Return;
            try
            {
                // The invariant culture here needs '.' as the decimal separator, matching how the
                // converted value is written back at the end.
                curVal = Convert.ToDouble(val.val, CultureInfo.InvariantCulture);

            }
            catch (Exception Ex)
            {
                Return = false;
                return Return;
            }
            // bChange records whether a conversion really happened. Only then is val rewritten, so
            // a value already in the target unit keeps its exact original text.
            bChange = false;
            // The outer switch picks the target unit and the inner switch picks the source unit.
            // Each inner case scales to the target through a factor taken from joules, watt-hours
            // or calories. For example, target kWh from source Wh "2500" gives 2.5.
            switch(edId)
            {
                // The target is joules. Source multiples scale by powers of 1000, watt-hours by
                // 3600, and calories by 4.1868.
                case Ed_J://Дж
                    switch (val.edId)
                    {
                        case Ed_kJ:
                            curVal *= 1000;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        // One watt-hour is 3600 joules. 2 kWh with this target gives 2 × 3600 ×
                        // 1000 = 7,200,000.
                        case Ed_Wh:
                            curVal *= 3600;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = curVal * 3600 * 1000;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal * 3600 * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 3600 * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        // Calorie sources use 4.1868 joules per calorie. The other calorie-related
                        // pages use 0.239 the other way, so a round trip drifts slightly: 1 J →
                        // 0.239 cal → about 1.0006 J.
                        case Ed_Kal:
                            curVal *= 4.1868;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = curVal * 4.1868 * 1000;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal * 4.1868 * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 4.1868 * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        // A source unit missing from a target's table returns true at once and
                        // leaves val unchanged. The same unit on both sides also lands here.
                        default:
                            return true;
                    }
                    break;
                // The target is kilojoules. Each factor is the joule-target factor divided by
                // 1000, so 1 kWh gives 3600 kJ.
                case Ed_kJ://кДж
                    switch (val.edId)
                    {
                        case Ed_J:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_Wh:
                            curVal = (curVal * 3600) / 1000;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = curVal * 3600;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal * 3600 * 1000;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 3600 * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_Kal:
                            curVal = (curVal * 4.1868) / 1000;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = curVal * 4.1868;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal * 4.1868 * 1000;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 4.1868 * 1000 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is megajoules. For example, 1 MWh gives 3600 MJ and 5000 kJ gives 5
                // MJ.
                case Ed_MJ://МДж
                    switch (val.edId)
                    {
                        case Ed_J:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case Ed_Wh:
                            curVal = (curVal * 3600) / 1e6;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = (curVal * 3600) / 1000;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal * 3600;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 3600 * 1000;
                            bChange = true;
                            break;
                        case Ed_Kal:
                            curVal = (curVal * 4.1868) / 1e6;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = (curVal * 4.1868) / 1000;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal * 4.1868;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 4.1868 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is gigajoules. Every source is scaled down by the matching power of
                // ten, so 1 GWh gives 3600 GJ.
                case Ed_GJ://ГДж
                    switch (val.edId)
                    {
                        case Ed_J:
                            curVal = curVal / 1e9;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case Ed_Wh:
                            curVal = (curVal * 3600) / 1e9;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = (curVal * 3600) / 1e6;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = (curVal * 3600) / 1000;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 3600;
                            bChange = true;
                            break;
                        case Ed_Kal:
                            curVal = (curVal * 4.1868) / 1e9;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = (curVal * 4.1868) / 1e6;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = (curVal * 4.1868) / 1000;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 4.1868;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is watt-hours. Joule sources use 1/3600, written as 0.00027778, and
                // calorie sources use 1.163 Wh per kcal.
                case Ed_Wh://Вт.час
                    switch (val.edId)
                    {
                        case Ed_J:
                            // Example: 36000 J × 0.00027778 gives about 10.00008 Wh. The rounded
                            // factor leaves a small error instead of exactly 10.
                            curVal = curVal * 0.00027778;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal * 0.27778;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 277.777778;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 277777.7777778;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        // One calorie is 1.163 / 1000 Wh here. 2000 cal gives 2.326 Wh.
                        case Ed_Kal:
                            curVal = curVal * 1.163 / 1000;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = curVal * 1.163;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal * 1.163 * 1000;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 1.163 * 1000 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is kilowatt-hours, the unit electricity meters usually report. Each
                // factor is the watt-hour factor divided by 1000, so 2500 Wh gives 2.5 and 1 MJ
                // gives about 0.2778.
                case Ed_kWh://кВт.час
                    switch (val.edId)
                    {
                        case Ed_J:
                            curVal = curVal * 0.00027778 / 1000;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal * 0.27778 / 1000;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 277.777778 / 1000;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 277777.7777778 / 1000;
                            bChange = true;
                            break;
                        // Wh to kWh divides by 1000. This is the case used when a tariff reading
                        // in Wh is summed with a first entry in kWh.
                        case Ed_Wh:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_Kal:
                            curVal = curVal * 1.163 / 1e6;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = curVal * 1.163 / 1000;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal * 1.163;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 1.163 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is megawatt-hours. Each factor is the kWh one divided by a further
                // 1000.
                case Ed_MWh://МВт.час
                    switch (val.edId)
                    {
                        case Ed_J:
                            curVal = curVal * 0.00027778 / 1e6;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal * 0.27778 / 1e6;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 277.777778 / 1e6;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 277777.7777778 / 1e6;
                            bChange = true;
                            break;
                        case Ed_Wh:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case Ed_Kal:
                            curVal = curVal * 1.163 / 1e9;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = curVal * 1.163 / 1e6;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal * 1.163 / 1000;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 1.163;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is gigawatt-hours. Factors scale down by up to 1e12 for calorie
                // sources, so small readings can end up as tiny numbers written in exponent form.
                case Ed_GWh://ГВт.час
                    switch (val.edId)
                    {
                        case Ed_J:
                            curVal = curVal * 0.00027778 / 1e9;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal * 0.27778 / 1e9;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 277.777778 / 1e9;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 277777.7777778 / 1e9;
                            bChange = true;
                            break;
                        case Ed_Wh:
                            curVal = curVal / 1e9;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case Ed_Kal:
                            curVal = curVal * 1.163 / 1e12;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = curVal * 1.163 / 1e9;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal * 1.163 / 1e6;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 1.163 / 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is calories. Joule sources use 0.239 cal per J, and watt-hour sources
                // use 859.5 cal per Wh.
                case Ed_Kal://кал
                    switch (val.edId)
                    {
                        case Ed_J:
                            // Example: 100 J × 0.239 gives 23.9 cal.
                            curVal = curVal * 0.239;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal * 0.239 * 1000;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 0.239 * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 0.239 * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_Wh:
                            // Example: 2 Wh × 859.5 gives 1719 cal.
                            curVal = curVal * 859.5;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = curVal * 859.5 * 1000;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal * 859.5 * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 859.5 * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 1000 * 1000 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is kilocalories. Factors are the calorie-target ones divided by 1000,
                // so 1 kWh gives 859.5 kcal.
                case Ed_kKal://ккал
                    switch (val.edId)
                    {
                        case Ed_J:
                            curVal = curVal * 0.239 / 1000;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal * 0.239;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 0.239 * 1000;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 0.239 * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_Wh:
                            curVal = curVal * 859.5 / 1000;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = curVal * 859.5;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal * 859.5 * 1000;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 859.5 * 1000 * 1000;
                            bChange = true;
                            break;
                        case Ed_Kal:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 1000 * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is megacalories. 1000 kWh gives 859.5 Mcal.
                case Ed_MKal://Мкал
                    switch (val.edId)
                    {
                        case Ed_J:
                            curVal = curVal * 0.239 / 1e6;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal * 0.239 / 1000;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 0.239;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 0.239 * 1000;
                            bChange = true;
                            break;
                        case Ed_Wh:
                            curVal = curVal * 859.5 / 1e6;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = curVal * 859.5 / 1000;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal * 859.5;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 859.5 * 1000;
                            bChange = true;
                            break;
                        case Ed_Kal:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        case Ed_GKal:
                            curVal = curVal * 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // The target is gigacalories. 1 GWh gives 859.5 Gcal, and 1 GJ gives 0.239 Gcal.
                case Ed_GKal://Гкал
                    switch (val.edId)
                    {
                        case Ed_J:
                            curVal = curVal * 0.239 / 1e9;
                            bChange = true;
                            break;
                        case Ed_kJ:
                            curVal = curVal * 0.239 / 1e6;
                            bChange = true;
                            break;
                        case Ed_MJ:
                            curVal = curVal * 0.239 / 1000;
                            bChange = true;
                            break;
                        case Ed_GJ:
                            curVal = curVal * 0.239;
                            bChange = true;
                            break;
                        case Ed_Wh:
                            curVal = curVal * 859.5 / 1e9;
                            bChange = true;
                            break;
                        case Ed_kWh:
                            curVal = curVal * 859.5 / 1e6;
                            bChange = true;
                            break;
                        case Ed_MWh:
                            curVal = curVal * 859.5 / 1000;
                            bChange = true;
                            break;
                        case Ed_GWh:
                            curVal = curVal * 859.5;
                            bChange = true;
                            break;
                        case Ed_Kal:
                            curVal = curVal / 1e9;
                            bChange = true;
                            break;
                        case Ed_kKal:
                            curVal = curVal / 1e6;
                            bChange = true;
                            break;
                        case Ed_MKal:
                            curVal = curVal / 1000;
                            bChange = true;
                            break;
                        default:
                            return true;
                    }
                    break;
                // Volume targets accept only the other volume unit. A litre target turns cubic
                // metres into litres, so 0.25 m³ gives 250 l, and any other source leaves bChange
                // false.
                case Ed_l://л
                    if (val.edId == Ed_m3)
                    {
                        curVal *= 1000;
                        bChange = true;
                    }
                    break;
                // Cubic metres from litres divide by 1000, so 250 l gives 0.25 m³.
                case Ed_m3://м.куб
                    if (val.edId == Ed_l)
                    {
                        curVal /= 1000;
                        bChange = true;
                    }
                    break;
                // A target that is neither an energy unit nor a volume unit returns true without
                // conversion, even for matching sources.
                default:
                    return true;
            }
            // Only a real conversion rewrites the string and unit. For example, "12.50" kWh stays
            // "12.50", while 12500 Wh converted to kWh becomes "12.5".
            if (bChange)
            {
                val.val = curVal.ToString(CultureInfo.InvariantCulture);
                val.edId = edId;
            }
            return true;
        }

        /// <summary>
        /// Returns the larger count of characters after the first '.' in either string. "12.345"
        /// and "7.5" give 3, and a string without a dot counts as 0. Every character after the dot
        /// is counted, not only digits.
        /// </summary>
        private int getMaxPrecise(String val1, string val2)
        {
            int p1 = val1.IndexOf('.');
            // IndexOf returns -1 when there is no dot, which gives length 0 instead of a count
            // taken from the end of the string.
            int len1 = p1 >= 0 ? val1.Length - p1 - 1 :0;
            int p2 = val2.IndexOf('.');
            int len2 = p2 >= 0 ? val2.Length - p2 - 1 : 0;
            // When the two counts are equal, that count is returned.
            return (len1 > len2) ? len1 : len2;
        }
        #endregion

        #endregion

        #region PUBLIC CONFIG METHODS
        /// <summary>
        /// Maps a device type byte to the short text code shown in the list views. Any type without
        /// a case, such as Dev_Other or Dev_Teplo1, shows as "???".
        /// </summary>
        public static string ConvertTypeToString(byte type)
        {
            // "???" is the fallback for every type the switch does not list.
            var str = "???";
            switch (type)
            {
                case Dev_Electro:
                    str = "EM";
                    break;
                case Dev_Gas:
                    str = "GM";
                    break;
                case Dev_Teplo:
                    str = "HM";
                    break;
                case Dev_GorVoda:
                    str = "WWM";
                    break;
                case Dev_Voda:
                    str = "WM";
                    break;
                case Dev_Impulse_Counter:
                    str = "PM";
                    break;
                case Dev_HolVoda:
                    str = "CWM";
                    break;
                case Dev_MUC:
                    str = "MUC";
                    break;
                case Dev_RadioModem:
                    // Dev_RadioModem shows as "MU?". ConvertStringToType has no case for that
                    // text, so converting it back gives 0xff.
                    str = "MU?";
                    break;
                case Dev_Convertor:
                    str = "IC";
                    break;
            }
            return str;
        }

        /// <summary>
        /// Turns a short type code back into a device type byte. Matching is exact and
        /// case-sensitive, so "em" or an unknown code returns 0xff. A null string matches no case
        /// and also returns 0xff.
        /// </summary>
        public static byte ConvertStringToType(string stype)
        {
            // 0xff is the "not recognised" result. Callers have to check for it, because it is not
            // one of the Dev_ constants used in the switch.
            byte type = 0xff;
            if (stype == "CWM")
            {
                type = Dev_HolVoda;
            }

            // This switch holds the inverse of ConvertTypeToString for the codes both methods
            // know. A new device code needs a case in both methods to round-trip.
            switch (stype)
            {
                case "CWM":
                    type = Dev_HolVoda;
                    break;
                case "WWM":
                    type = Dev_GorVoda;
                    break;
                case "WM":
                    type = Dev_Voda;
                    break;
                case "EM":
                    type = Dev_Electro;
                    break;
                case "GM":
                    type = Dev_Gas;
                    break;
                case "HM":
                    type = Dev_Teplo;
                    break;
                case "PM":
                    type = Dev_Impulse_Counter;
                    break;
                case "MUC":
                    type = Dev_MUC;
                    break;
                case "IC":
                    type = Dev_Convertor;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Adds a discovered device to TemDevList and to a TempView row in one call, so the list
        /// and the view grow together. The row holds the type code, the id as eight hex digits, the
        /// version, the manufacturer text and the RSSI.
        /// </summary>
        public void AddToTempList(TempDev dev)
        {
            var items = new string[6];
            // The device is stored in the list before its row is built. If building the row
            // throws, for example inside ManToString, the list holds an entry with no row.
            TemDevList.Add(dev);
            items[0] = ConvertTypeToString(dev.Device.Type);
            // "{0:X8}" pads the id to eight uppercase hex digits, so 0x1A2B shows as "00001A2B".
            items[1] = String.Format("{0:X8}", dev.Device.Id);
            items[2] = Convert.ToString(dev.Device.Version);
            items[3] = ManToString(dev.Device.Man);
            items[4] = Convert.ToString(dev.RSSI);
            var v = new ListViewItem(items);
            // Tag keeps the original TempDev on the row, so code handling a selected row can get
            // the object back without parsing the columns.
            v.Tag = dev;
            TempView.Items.Add(v);
        }

        /// <summary>
        /// Adds a device row to DevView with its index, type code, hex id, version and
        /// manufacturer, then updates the device counter. The array slots are filled out of order,
        /// but each index sets the column shown for it. Unlike AddToTempList, it does not add to
        /// TemDevList.
        /// </summary>
        private void AddToDevView(TempDev dev)
        {
            var items = new string[8];
            // The first column shows dev.Index as stored on the object, not the row's position in
            // DevView.
            items[0] = dev.Index.ToString();
            items[4] = ManToString(dev.Device.Man);
            items[2] = String.Format("{0:X8}", dev.Device.Id);
            items[3] = Convert.ToString(dev.Device.Version);
            items[1] = ConvertTypeToString(dev.Device.Type);
            var v = new ListViewItem(items);
            v.Tag = dev;
            DevView.Items.Add(v);
            // The counter is read from DevView's item count after the add, so it also counts rows
            // added by other paths. Refresh repaints the box at once instead of waiting for the
            // next paint.
            txtDevCount.Text = DevView.Items.Count.ToString();
            txtDevCount.Refresh();
        }

        /// <summary>
        /// Adds a slave row with the hex id and the link type. The link type comes from the lowest
        /// bit of RSSI: odd values such as 0x41 show "RS485" and even values show "RF".
        /// </summary>
        private void AddToSlaveView(TempDev dev)
        {
            var items = new string[2];
            items[0] = String.Format("{0:X8}", dev.Device.Id);
            // Only bit 0 is tested here. The rest of the RSSI byte has no effect on this view.
            items[1] = (dev.RSSI & 0x01) == 0x01 ? "RS485" : "RF";
            ListViewItem v = new ListViewItem(items);
            v.Tag = dev;
            SlaveView.Items.Add(v);
        }


        /// <summary>
        /// Adds an interface device row to ItfView. The type and interface names come from the
        /// DevTypeBox and DevItfBox item lists, and the row also shows the hex serial, version,
        /// manufacturer, network address and UART baud rate.
        /// </summary>
        public void AddToItfList(ItfDevice dev)
        {
            string[] items = new string[8];
            // The index column comes from the DevIndex field, which this method reads but does not
            // change. The same number appears on every row added until something else changes it.
            items[0] = DevIndex.ToString();
            // dev_type is used as a position in DevTypeBox.Items, so it must be within that list's
            // range and in the same order as the type list. A larger value throws before any row
            // is added.
            items[1] = DevTypeBox.Items[dev.dev_type].ToString();
            items[2] = String.Format("{0:X8}", dev.serial);
            items[3] = String.Format("{0}", dev.Version);
            items[4] = ManToString(dev.Man);
            // itf_type must likewise be a valid position in DevItfBox.Items, in the same order as
            // those entries.
            items[5] = DevItfBox.Items[dev.itf_type].ToString();
            items[6] = dev.net_adr.ToString();
            items[7] = dev.uart_bdr.ToString();
            ListViewItem v = new ListViewItem(items);
            // Tag keeps the ItfDevice on the row, as in the other AddTo methods, so a selected row
            // can be mapped back to its device.
            v.Tag = dev;
            ItfView.Items.Add(v);
        }

        #endregion
    }
}
