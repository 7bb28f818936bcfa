-- 測試資料
SET NAMES utf8mb4;
INSERT INTO SYS_procdat (PROC_NAME, PROC_TEXT, SYS_GROUP) VALUES ('POS0001', '收銀機資料', 'POS'), ('SYS0001', '使用者資料', 'SYS');
INSERT INTO SYS_usermenu VALUES ('U001', 'POS0001');
INSERT INTO POS_ecrdat (ECR_NO, ECR_FLOOR, ECR_IP, ECR_PW, VNDRNO, COMCODE) VALUES
  ('01', 'A01', '127.0.0.1:18080', 1234, 'V001', 'C01'),
  ('02', 'A01', '127.0.0.1:18080', 0, 'V001', 'C01'),
  ('03', 'A02', NULL, 0, 'V001', 'C01');
INSERT INTO POS_casherno VALUES ('01', 'U001');
INSERT INTO POS_passwd VALUES ('C01', 'U001', 'S001', '王小明');
INSERT INTO SYS_passwdoper VALUES ('1', '新增');
INSERT INTO SYS_usedlevel VALUES ('A', '管理者');
INSERT INTO SYS_YNflag VALUES ('Y', '是'), ('N', '否');
INSERT INTO SYS_vndrdat VALUES ('V001', '好食公司', 'V001A', '好食台北');
INSERT INTO SYS_empdat (EMPKIND, EMPNO, VNDRNO, EMPNAME) VALUES ('E', 'E001', NULL, '李大華');
INSERT INTO POS_foodgroup VALUES ('V001', 'FG1');
INSERT INTO STK_CLASS (CLASS_NO, CLASS_NAME) VALUES ('A1', '飲料');
INSERT INTO SYS_userdat (USER_ID, USER_PASSWD, USER_NAME, NO_STORE) VALUES ('U001', 'pw1', '總部人員', 'S01'), ('U002', 'pw2', '門市人員', 'S02');
INSERT INTO POS_storedat (NO_STORE, NM_STORE, TYPE_STORE, ID_OFFICE) VALUES ('S01', '總公司', '1', 'HQ'), ('S02', '台北店', '2', 'N01');
INSERT INTO SYS_factory VALUES ('箱');
INSERT INTO SYS_repairptype VALUES ('R1', '冷氣');
INSERT INTO SYS_storetype VALUES ('1', '總部'), ('2', '門市');
INSERT INTO SYS_storefgareabase VALUES ('N', '北區');
INSERT INTO SYS_storeiddep VALUES ('D1', '營業部');
INSERT INTO SYS_storefgstore VALUES ('Y', '營業中');
INSERT INTO SYS_storefgord VALUES ('Y', '可訂貨');
INSERT INTO SYS_storefgtaxstore VALUES ('Y', '應稅');
INSERT INTO SYS_storefgdistype VALUES ('1', '直營');
INSERT INTO SYS_storefgtfminv VALUES ('Y', '轉發票');
INSERT INTO SYS_usermenu VALUES ('U002', 'OLD0001');
INSERT INTO POS_ecrdat (ECR_NO, ECR_IP, ECR_PW) VALUES ('04', '127.0.0.1:18080', NULL);
INSERT INTO POS_saletran VALUES ('01', '20261201', 1, 'C01', 'AB12345678');
INSERT INTO SYS_olapstd VALUES ('SALE', 'ROW', 0, '門市');
