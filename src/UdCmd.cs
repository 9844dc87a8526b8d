namespace SollaNor
{
    /// <summary>
    /// Values carry no explicit underlying type, so the enum is int, yet every member fits in 16
    /// bits. C# accepts duplicate enum values silently, so a new member must take a code no other
    /// member already uses.
    /// </summary>
    public enum UdCmd
    {
        //                  кадры изменения параметров                      кадры чтения параметров                        команда                                параметры                        ответ                            
        /*основные параметры*/
        UD_RMAIN = 0x0001,      //-                                         пп   здр  версия тип  ргм  зап  io   игл  мод                        |id(4)         | (27)
        /*широковещательные паметры*/
        UD_WID = 0x0081,        //="id(4)"
        /*rtc*/
        UD_RRTC = 0x0002,       //-                                         год  мес  дат  чст  мин  сек          |id(4)         | (10)
        /// <summary>
        /// A write code is its read code with bit 0x80 set, e.g. 0x0002 | 0x80 = 0x0082.
        /// </summary>
        UD_WRTC = 0x0082,       //=год мес дат чст мин сек

        /*линии связи*/
        UD_RLINK = 0x0003,      //-                                         |id(4)         | (72)
        UD_WLINK = 0x0083,      //=rpk req or geo radsp iridsp
        UD_DLINK = 0x00C3,      //rpk req or geo radsp iridsp

        UD_RSQR = 0x0004,       //-                                         //-
        UD_WSQR = 0x0084,       //=ind or geo
        UD_RDOM = 0x0005,       //-                                         //-
        UD_WDOM = 0x0085,       //=dom_tk
        UD_RPOST = 0x0006,      //-                                         //-
        UD_WPOST = 0x0086,      //=or                                       
        /*радио флаги*/
        UD_RRFP = 0x0007,       //-                                         //-
        UD_WRFP = 0x0087,       //=pwr10                                    //youwillseeamessage
        UD_WRCFR = 0x00C7,      //=frequency                                //GarveviaReply (2)

        /*авторизованные номера*/
        UD_RMLIST = 0x0008,     //-                                         |size(2)=0x0x| |list(13*0x0x)| (2+13*0x0x)   
        UD_WMLIST = 0x0088,     //=pos номер
        UD_CMLIST = 0x00C8,     //=номер
        /// <summary>
        /// Within a list group, 0xC0 and 0xA0 mark the other two operations on the same low code:
        /// 0x08 | 0xC0 = 0x00C8, 0x08 | 0xA0 = 0x00A8.
        /// </summary>
        UD_DMLIST = 0x00A8,     //=номер

        /*авторизованые арт-сигналы*/
        UD_RTLIST = 0x0009,     //-                                         |size(2)=0x0x| |list(8*0x0x)|   (2+8*0x0x)
        UD_DTLIST = 0x00A9,     //=код арт-сигнала
        UD_CTLIST = 0x00C9,     //=код арт-сигнала

        /// <summary>
        /// 0x0A is the same value as 0x000A, so the short form changes nothing, and 0x8A = 0x0A |
        /// 0x80.
        /// </summary>
        UD_RPERIOD = 0x0A,      //-                                         |per(2)|                        
        UD_WPERIOD = 0x8A,      //=per(2)                                   

        /*настройки gsm*/
        UD_RGSM = 0x000B,       //-                                         |flags(2)|hperiod|apn(50)|ulogin(30)|upswd(30)|imei(15)|iccid(19)|npn(15)| (22+144)
        UD_WGSM = 0x008B,       //=flags(2)|hperiod|new apn(50)|new ulogin(30)|new upswd(30)|new npn(15)  //youwillseeamessage

        /*Журнал*/
        UD_CJOURNAL = 0x000C,   //=код команды

        /*Ирмаг номера*/
        UD_RILIST = 0x000D,     //-                                         |size(2)=0x0x|list(9*0x0x)|               
        UD_WILIST = 0x008D,     //=pos номер
        UD_CILIST = 0x00CD,     //=номер
        UD_DILIST = 0x00AD,     //=номер

        /*радио параметры*/
        UD_RRFLEN = 0x0E,       //-                                         |len(1) <-0x1|
        UD_WRFLEN = 0x8E,       //=len(1) 0x1->  //youwillseeamessage

        /*орежим*/
        UD_ROMODE = 0x0F,       //-                                          op(1)
        UD_WOMODE = 0x008F,     //=op(1)

        /*прошивка*/
        UD_PLSTART = 0x1001,    //=path_len(4) path_len*path                |id(размер сегмента)(2)|
        /// <summary>
        /// The firmware group repeats the low-byte pattern under high byte 0x10: 0x1001, then
        /// 0x1001 | 0x80 = 0x1081, then 0x1001 | 0xC0 = 0x10C1.
        /// </summary>
        UD_PLLOAD = 0x1081,     //=part_id(2) part_len(2) part_len*content  OK_(0x01)          if(part_id==-1) flashing ok else flashing error
        UD_PLEND = 0x10C1,      //empty                                     

        /*сброс ethernet*/
        UD_RETH = 0x2001,       //-                                         Ok_(0x01)
        UD_WETH = 0x2002,       //=flags(2)

        /// <summary>
        /// Codes 0x0F01 to 0x0F05 share high byte 0x0F and stay distinct from UD_ROMODE = 0x000F.
        /// </summary>
        UD_START = 0x0F01,      //-                                         Ok_(0x01) val(2)|last(4)|tleft(4)|cicle(1)|ltype(1)|llen(1)|lvalue 
        UD_TVAL = 0x0F02,       //flags tvalue tcicle                       
        UD_TLAST = 0x0F03,      //flags tlast                               
        UD_TRANS = 0x0F04,      //flags
        UD_REQ = 0x0F05,        //flags tlast

        /// <summary>
        /// 0xFFFF is the largest 16-bit code, and only this member holds it.
        /// </summary>
        UD_BROAD = 0xFFFF,      //раздд
        UD_MEAS = 0xF001,       //бинарный(тест)
        UD_WFRC = 0xF002,       //=0x01 - включить 00 - отключить           Ok_(0x01)
        UD_TMEM = 0xF003,       //=0x01 - перейти в режим чтения памяти     Ok_(0x01)
        UD_TGSM = 0xF004,       //testing gsm                               (5*120)+cicletimeleft(2)+ltype(1)+len(1)+lvalu
        UD_TETH = 0xF005,       //testing eth                               (7*150)+cicletimeleft (3+7*150)
        UD_TCAN = 0xF006,       //testing can                               flag1(1)+flag2(1)+flag3(1) 
        UD_T232 = 0xF007,       //testing 232                               flag1(1)+flag2(1)+flag3(1) 
        UD_T485 = 0xF008,       //testing 485                               flag1(1)+flag2(1)+flag3(1) 
        UD_SPROT = 0xF009,      //включить диоды
        UD_RPROT = 0xF00A,      //выключить диоды
        UD_RESET = 0xF00B,      //сброс                                    
    }
}
