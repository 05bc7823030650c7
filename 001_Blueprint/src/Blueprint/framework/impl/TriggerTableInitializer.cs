/*
 * Loads trigger definitions from spreadsheet tables into TriggerTableManager for one project. Init
 * walks every data set, every table in it and every row, reading columns B to F. Marker rows in B
 * open or close a package, whose name prefixes the IDs of the rows between them. Every other row
 * must have an unused ID and a trigger type known to TriggerExtensionManager, and then its type
 * and its column D parameter are registered. Faulty rows are reported to FrameworkErrorManager and
 * skipped, so one pass collects every error instead of stopping at the first.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;


namespace Blueprint.framework.impl {
    internal class TriggerTableInitializer {
        /// <summary>
        /// Indexed as data set, then table, then row, then column letter.
        /// </summary>
        List< BlueTableSet > _triggerDataDic;

        /// <summary>
        /// Current package prefix; while empty, IDs are stored exactly as written in column B.
        /// </summary>
        string _packageName = "";

		public TriggerTableInitializer( List< BlueTableSet > extension_data ){
            _triggerDataDic = extension_data;
		}

        //导入数据初始化
        public bool Init( string project_name ){
            // Stays true unless a malformed #start, a duplicate ID or an unknown type is found;
            // such errors skip the row but never end the scan.
            bool result = true;
            
            for( int i = 0; i < _triggerDataDic.Count; i++ ){

                //遍历一个数据集
                for( int j = 0; j < _triggerDataDic [i].Count; j++ ){
                    for( int k = 0; k < _triggerDataDic [i][j].RowCount; k++ ){

                        //根据行列索引载入数据
                        string[] arr = new string[]{ _triggerDataDic [i][j] [k] ["B"], 
                                                     _triggerDataDic [i][j] [k] ["C"], 
                                                     _triggerDataDic [i][j] [k] ["D"], 
                                                     _triggerDataDic [i][j] [k] ["E"], 
                                                     _triggerDataDic [i][j] [k] ["F"], };


                        //记录包名
                        if( arr[ 0 ].StartsWith( "#start", StringComparison.OrdinalIgnoreCase ) ){
                            // Splits on an ASCII or a full-width colon, so '#START：Door' gives
                            // package 'Door', while '#start:a:b' splits into three parts and is
                            // reported.
                            string[] sp = arr [ 0 ].Split( new char []{ ':', '：' } );
                            if( sp.Length != 2 ){
                                FrameworkErrorManager.Add( FrameworkError.Error( _triggerDataDic[i][j].Pos(k, "B"),
                                                                                 "参数：" + arr [ 0 ] + "，" + "该 #start 包格式错误，应为 #start:包名 结构！",
                                                                                 _triggerDataDic[i][j].FilePath ) );
                                result = false;
                                continue;
                            }else{
                                _packageName = sp [ 1 ];
                                continue;
                            }
                        }else if( arr[ 0 ].StartsWith( "#end", StringComparison.OrdinalIgnoreCase ) ){
                            // Marker rows never register a trigger; #end drops the prefix for the
                            // rows that follow.
                            _packageName = "";
                            continue;
                        }
                        
                       

                        //ID
                        string id = arr [ 0 ];

                        //包处理
                        if( _packageName != "" ){
                            // Example: inside '#start:Door', row ID 'Open' is stored as
                            // 'Door:Open', so the same short ID can appear in different packages
                            // without clashing.
                            id = _packageName + ":" + id;
                        }

                        //ID 是否冲突
                        if( TriggerTableManager.IsCreated( project_name, id ) ){
                            FrameworkErrorManager.Add( FrameworkError.Error( _triggerDataDic[i][j].Pos(k, "B"),
                                                                             "ID：" + id + "，" + "该触发ID已定义！",
                                                                             _triggerDataDic[i][j].FilePath ) );
                            result = false;
                            continue;
                        }

                        //是否存在该类型扩展
                        if( !TriggerExtensionManager.IsCreated( arr [ 1 ] ) ){
                            FrameworkErrorManager.Add( FrameworkError.Error( _triggerDataDic[i][j].Pos(k, "C"),
                                                                             "类型：" + arr [ 1 ] + "，" + "该触发类型未在触发函数扩展中定义！",
                                                                             _triggerDataDic [i][j].FilePath ) );
                            result = false;
                            continue;
                        }


                        //写数据
                        TriggerTableManager.AddTriggerIndex( project_name, id, TriggerExtensionManager.GetTriggerType( arr [ 1 ] ) );
                        // Only column D becomes a parameter, wrapped as a one-element list.
                        TriggerTableManager.AddTriggerPara( project_name, id, new List< string >{ arr [ 2 ] } );


                    }
                    // Resetting after each table keeps a package left open without #end from
                    // spilling into the next table.
                    _packageName = "";
                }
            }


            return result;
        }
    }
}
