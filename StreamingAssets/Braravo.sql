-- Braravo.db: schema and seed rows of the game's local database (SQLiteManager copies it into the data
-- folder on first start). The build turns this text into the file: sqlite3 Braravo.db < Braravo.sql
-- Column order matters: many readers read `select *` by index (see each Data*/Service* file).
-- Enum values used in the seed: ItemType Food=1 Head=2 Body=3 Use=4 Shoes=5 Toy=6 HollowToys=7
-- (clothes are itemtype 2,3,5); VideoType Poetry=1 Story=2 Shenhua=3 Music=4 Cygs=5; AnimalType
-- Qiongqi=1 Ji=2 Ta=3 Huan=4 Chenghuang=5 (= sz_animal.id); ToysType DrawLine=1..WhacAMole=7 (= -id of
-- the HollowToys rows); DragonRandomType EventAnima=1; BubbletType OpenUI=1; ClayMode ZhuanQuanRou=4
-- ShangXiaCuo=5; ManualType lllxx=0; NPCTalkType 1 start, 2 done, 3 closing
-- (played after 2: NPCManager.OpenTaskSecondStage); IntervalType THIRTY=2.
-- The local profile is sz_user.user_id 1; rows that belong to the user carry user_id 1.

-- Words of the map and lessons (ServiceWord, ServiceWord*)
create table words(id integer primary key, word text not null, pinyin text not null, bihuaid integer not null,
  learntime text not null default '', reviewtime text not null default '', rewarditemid integer not null,
  packageid integer not null, iscanuse integer not null default 1, sort integer not null);
-- rewarditemid -1: the chest draws the item (Word's default); only such a word may yield an NPC's task item
insert into words values(1,'一','yī',1,'','',-1,1,1,1);
insert into words values(2,'二','èr',2,'','',-1,1,1,2);
insert into words values(3,'三','sān',3,'','',-1,1,1,3);
insert into words values(4,'十','shí',2,'','',-1,1,1,4);
insert into words values(5,'人','rén',2,'','',-1,1,1,5);
insert into words values(6,'大','dà',3,'','',-1,1,1,6);
insert into words values(7,'口','kǒu',3,'','',-1,1,1,7);
insert into words values(8,'山','shān',3,'','',-1,1,1,8);
insert into words values(9,'八','bā',2,'','',-1,1,1,9);
insert into words values(10,'上','shàng',3,'','',-1,1,1,10);
insert into words values(11,'下','xià',3,'','',-1,1,1,11);
insert into words values(12,'土','tǔ',3,'','',-1,1,1,12);
insert into words values(13,'王','wáng',4,'','',-1,1,1,13);
insert into words values(14,'日','rì',4,'','',-1,1,1,14);
insert into words values(15,'中','zhōng',4,'','',-1,1,1,15);
insert into words values(16,'木','mù',4,'','',-1,1,1,16);
insert into words values(17,'天','tiān',4,'','',-1,1,1,17);
insert into words values(18,'火','huǒ',4,'','',-1,1,1,18);
insert into words values(19,'田','tián',5,'','',-1,1,1,19);
insert into words values(20,'目','mù',5,'','',-1,1,1,20);
insert into words values(21,'牛','niú',4,'','',-1,1,1,21);

-- Stroke types; the "bh" ids of the stroke files and the stroke sound names
create table wordbihuas(id integer primary key, name text not null);
insert into wordbihuas values(1,'横'),(2,'竖'),(3,'撇'),(4,'点'),(5,'捺'),(6,'横折'),(7,'竖折'),(8,'提');

-- Exactly four cards per word (ServiceWordCard fills a WordCard[4]); pinyin is that of the word itself
create table wordcards(id integer primary key, wordid integer not null, content text not null, pinyin text not null,
  useoldimage text not null default '');
insert into wordcards values(1,1,'一个','yī',''),(2,1,'一天','yī',''),(3,1,'第一','yī',''),(4,1,'一起','yī','');
insert into wordcards values(5,2,'二月','èr',''),(6,2,'第二','èr',''),(7,2,'十二','èr',''),(8,2,'二胡','èr','');
insert into wordcards values(9,3,'三月','sān',''),(10,3,'三角','sān',''),(11,3,'第三','sān',''),(12,3,'三个','sān','');
insert into wordcards values(13,4,'十个','shí',''),(14,4,'十月','shí',''),(15,4,'十二','shí',''),(16,4,'第十','shí','');
insert into wordcards values(17,5,'大人','rén',''),(18,5,'人口','rén',''),(19,5,'好人','rén',''),(20,5,'人们','rén','');
insert into wordcards values(21,6,'大小','dà',''),(22,6,'大山','dà',''),(23,6,'大人','dà',''),(24,6,'长大','dà','');
insert into wordcards values(25,7,'口水','kǒu',''),(26,7,'门口','kǒu',''),(27,7,'开口','kǒu',''),(28,7,'人口','kǒu','');
insert into wordcards values(29,8,'大山','shān',''),(30,8,'山口','shān',''),(31,8,'高山','shān',''),(32,8,'山水','shān','');
insert into wordcards values(33,9,'八个','bā',''),(34,9,'八月','bā',''),(35,9,'十八','bā',''),(36,9,'第八','bā','');
insert into wordcards values(37,10,'上山','shàng',''),(38,10,'上面','shàng',''),(39,10,'天上','shàng',''),(40,10,'上学','shàng','');
insert into wordcards values(41,11,'下雨','xià',''),(42,11,'下山','xià',''),(43,11,'上下','xià',''),(44,11,'下面','xià','');
insert into wordcards values(45,12,'土地','tǔ',''),(46,12,'泥土','tǔ',''),(47,12,'土豆','tǔ',''),(48,12,'黄土','tǔ','');
insert into wordcards values(49,13,'国王','wáng',''),(50,13,'王子','wáng',''),(51,13,'大王','wáng',''),(52,13,'王后','wáng','');
insert into wordcards values(53,14,'日出','rì',''),(54,14,'生日','rì',''),(55,14,'日子','rì',''),(56,14,'日记','rì','');
insert into wordcards values(57,15,'中国','zhōng',''),(58,15,'中间','zhōng',''),(59,15,'中午','zhōng',''),(60,15,'空中','zhōng','');
insert into wordcards values(61,16,'木头','mù',''),(62,16,'树木','mù',''),(63,16,'木马','mù',''),(64,16,'木门','mù','');
insert into wordcards values(65,17,'天空','tiān',''),(66,17,'今天','tiān',''),(67,17,'天上','tiān',''),(68,17,'明天','tiān','');
insert into wordcards values(69,18,'火车','huǒ',''),(70,18,'大火','huǒ',''),(71,18,'火山','huǒ',''),(72,18,'火花','huǒ','');
insert into wordcards values(73,19,'田地','tián',''),(74,19,'种田','tián',''),(75,19,'田野','tián',''),(76,19,'水田','tián','');
insert into wordcards values(77,20,'目光','mù',''),(78,20,'节目','mù',''),(79,20,'题目','mù',''),(80,20,'目标','mù','');
insert into wordcards values(81,21,'牛奶','niú',''),(82,21,'小牛','niú',''),(83,21,'牛角','niú',''),(84,21,'水牛','niú','');

-- Song lines: one pinyin syllable per character, each followed by a space (UI_Word_4_Chang splits on it)
create table wordsongs(id integer primary key, wordid integer not null, content text not null, pinyin text not null);
insert into wordsongs values(1,1,'一二三四','yī èr sān sì ');
insert into wordsongs values(2,2,'二月春风','èr yuè chūn fēng ');
insert into wordsongs values(3,3,'三只小猪','sān zhī xiǎo zhū ');
insert into wordsongs values(4,4,'十个手指','shí gè shǒu zhǐ ');
insert into wordsongs values(5,5,'大人小人','dà rén xiǎo rén ');
insert into wordsongs values(6,6,'大山大河','dà shān dà hé ');
insert into wordsongs values(7,7,'开口唱歌','kāi kǒu chàng gē ');
insert into wordsongs values(8,8,'高高的山','gāo gāo de shān ');
insert into wordsongs values(9,9,'八只小鸟','bā zhī xiǎo niǎo ');
insert into wordsongs values(10,10,'上山下山','shàng shān xià shān ');
insert into wordsongs values(11,11,'小雨下来','xiǎo yǔ xià lái ');
insert into wordsongs values(12,12,'泥土香香','ní tǔ xiāng xiāng ');
insert into wordsongs values(13,13,'狮子大王','shī zi dà wáng ');
insert into wordsongs values(14,14,'红日东升','hóng rì dōng shēng ');
insert into wordsongs values(15,15,'中秋月圆','zhōng qiū yuè yuán ');
insert into wordsongs values(16,16,'木头小马','mù tou xiǎo mǎ ');
insert into wordsongs values(17,17,'天天向上','tiān tiān xiàng shàng ');
insert into wordsongs values(18,18,'火车开了','huǒ chē kāi le ');
insert into wordsongs values(19,19,'田里种菜','tián lǐ zhòng cài ');
insert into wordsongs values(20,20,'眉清目秀','méi qīng mù xiù ');
insert into wordsongs values(21,21,'小牛吃草','xiǎo niú chī cǎo ');

create table wordtypes(id integer primary key, name text not null);
insert into wordtypes values(1,'独体字'),(2,'合体字');

-- auto/write: number of auto and hand writing images; offsets move the stroke guide
create table wordwrites(id integer primary key, wordid integer not null, auto integer not null, write integer not null,
  offsetx integer not null default 0, offsety integer not null default 0);
insert into wordwrites values(1,1,1,1,0,0),(2,2,2,2,0,0),(3,3,3,3,0,0),(4,4,2,2,0,0),
  (5,5,2,2,0,0),(6,6,3,3,0,0),(7,7,3,3,0,0),(8,8,3,3,0,0),
  (9,9,2,2,0,0),(10,10,3,3,0,0),(11,11,3,3,0,0),(12,12,3,3,0,0),(13,13,4,4,0,0),(14,14,4,4,0,0),
  (15,15,4,4,0,0),(16,16,4,4,0,0),(17,17,4,4,0,0),(18,18,4,4,0,0),(19,19,5,5,0,0),(20,20,5,5,0,0),(21,21,4,4,0,0);

-- Stroke points on a 1920x1080 canvas (ServiceWordWriteInfo; written by DataWordInfo)
create table wordwriteinfos(id integer primary key, wordid integer not null, bihuanum integer not null,
  xpos integer not null, ypos integer not null);
insert into wordwriteinfos(wordid,bihuanum,xpos,ypos) values(1,0,810,540),(1,0,960,540),(1,0,1110,540);

-- Character table of the older word reader (DataWord, DataUserWord, DataGame, DataAnimal)
create table sz_word(id integer primary key, sort integer not null, word text not null, pinyin text not null,
  bihua_id integer not null, props_id integer not null);
insert into sz_word select id,sort,word,pinyin,bihuaid,rewarditemid from words;

-- The local profile (DataUserInfo); server_user_id 0 means not signed in
create table sz_user(user_id integer primary key, server_user_id integer default 0, telphone text default '',
  name text default '', sex integer default 0, age integer default 0, head integer default 0, wx_id text default '',
  word_learn_index integer default 0, invite_code text default '', coin_num integer default 0, is_invited integer default 0);
insert into sz_user(user_id) values(1);

create table sz_user_word(id integer primary key, user_id integer not null, word_id integer not null,
  review_time integer not null default 0, create_at integer not null default 0);

-- Owned items; filled by DataUserInfo.InitUserData from Resources/Common/Config/PropsInit.json
create table sz_user_props(id integer primary key, user_id integer not null, props_id integer not null,
  num integer not null default 0);

-- Item catalogue (DataItem reads select * by index: 0 id,1 name,2 pinyin,3 itemtype,6 isInfinite,8 price)
create table sz_props(id integer primary key, name text not null, pinyin text not null, itemtype integer not null,
  israndom integer not null default 0, isrepeat integer not null default 0, isInfinite integer not null default 0,
  is_syn integer not null default 0, price integer not null default 0);
insert into sz_props values(10,'桃子','táozi',1,1,1,0,0,0);
insert into sz_props values(11,'苹果','píngguǒ',1,1,1,0,0,0);
insert into sz_props values(12,'香蕉','xiāngjiāo',1,1,1,0,0,0);
insert into sz_props values(13,'包子','bāozi',1,1,1,0,0,0);
insert into sz_props values(25,'钻石','zuànshí',0,0,1,0,1,0);
insert into sz_props values(29,'足球','zúqiú',6,0,0,0,1,0);
insert into sz_props values(30,'皮球','píqiú',6,0,0,0,1,0);
insert into sz_props values(40,'花瓣','huābàn',4,0,1,0,1,0);
insert into sz_props values(41,'龙葫芦','lóng húlu',4,0,1,0,1,0);
insert into sz_props values(42,'马铃声','mǎlíng shēng',4,0,1,0,1,0);
insert into sz_props values(43,'电池','diànchí',4,0,1,0,1,0);
insert into sz_props values(500,'红帽子','hóng màozi',2,0,0,0,1,0);
insert into sz_props values(501,'红衣服','hóng yīfu',3,0,0,0,1,0);
insert into sz_props values(502,'红鞋子','hóng xiézi',5,0,0,0,1,0);
insert into sz_props values(503,'黄帽子','huáng màozi',2,1,0,0,1,5);
insert into sz_props values(504,'黄衣服','huáng yīfu',3,1,0,0,1,5);
insert into sz_props values(505,'黄鞋子','huáng xiézi',5,1,0,0,1,5);
-- Toy box entries: the toy box casts |id| to ToysType (1 DrawLine ... 7 WhacAMole)
insert into sz_props values(-1,'玩具一','wánjù yī',7,0,0,0,1,0);
insert into sz_props values(-2,'玩具二','wánjù èr',7,0,0,0,1,0);
insert into sz_props values(-3,'玩具三','wánjù sān',7,0,0,0,1,0);
insert into sz_props values(-4,'玩具四','wánjù sì',7,0,0,0,1,0);
insert into sz_props values(-5,'玩具五','wánjù wǔ',7,0,0,0,1,0);
insert into sz_props values(-6,'玩具六','wánjù liù',7,0,0,0,1,0);
insert into sz_props values(-7,'玩具七','wánjù qī',7,0,0,0,1,0);

-- The dragon's worn clothes; rows 1-3 are reset to 500-502 by CheckUserLoginDevice.ClaerData
create table sz_user_dragon(id integer primary key, user_id integer not null, props_id integer not null,
  props_type integer not null);
insert into sz_user_dragon values(1,1,500,2),(2,1,501,3),(3,1,502,5);

create table dragoncloth(head integer not null, body integer not null, foot integer not null, skin integer not null);
insert into dragoncloth values(500,501,502,0);

create table dragonstate(id integer primary key, power integer not null, user_id integer not null,
  lastdatetime text not null);
insert into dragonstate values(1,100,1,'2024-01-01 08:00:00');

create table dragonhide(id integer primary key, animaname text not null, posx real, posy real, posz real,
  rotationx real, rotationy real, rotationz real, rotationw real);
insert into dragonhide values(1,'Sofa',5.0,0.0,3.0,0.0,0.0,0.0,1.0),(2,'Box',-5.0,0.0,3.0,0.0,0.0,0.0,1.0);

create table dragonstarts(id integer primary key, name text not null, posx real, posy real, posz real,
  rotationx real, rotationy real, rotationz real, rotationw real, animaname text not null, duration real);
insert into dragonstarts values(1,'起床',0.0,0.0,0.0,0.0,0.0,0.0,1.0,'isWake',2.0);

-- Dragon idle actions: randomtype 1 = EventAnima (shows a bubble), 0 = plain; bubbletype 1 = OpenUI;
-- bubblename parses as BubbletUIType
create table dragonrandoms(id integer primary key, name text not null, randomtype integer not null,
  bubbletype integer not null, bubblename text not null);
insert into dragonrandoms values(1,'跳舞',0,1,'ToyBox'),(2,'想吃东西',1,1,'Kitchen');

-- Steps: duration > 0 waits that long, -1 waits without end
create table dragonrandomextends(id integer primary key, randomid integer not null, name text not null,
  ismove integer not null default 0, posx real default 0, posy real default 0, posz real default 0,
  isrotation integer not null default 0, rotationx real default 0, rotationy real default 0,
  rotationz real default 0, rotationw real default 1, animaname text not null, duration real not null,
  landisoundname text not null default '', landianima text not null default '');
insert into dragonrandomextends values(1,1,'跳舞',0,0,0,0,0,0,0,0,1,'isDance',2.0,'','');
insert into dragonrandomextends values(2,2,'招手',0,0,0,0,0,0,0,0,1,'isWave',-1,'','');

-- The companion's idle actions (ServiceTaltanorRandom joins both tables; every random needs a step)
create table taltanorrandoms(id integer primary key, name text not null, isEvent integer not null default 0);
insert into taltanorrandoms values(1,'休息',0),(2,'讲话',1);
create table taltanorrandomextends(id integer primary key, randomid integer not null, "desc" text not null,
  ismove integer not null default 0, posX real default 0, posY real default 0, posZ real default 0,
  isRotation integer not null default 0, rotationX real default 0, rotationY real default 0,
  rotationZ real default 0, rotationW real default 1, animaname text not null, duration real not null);
insert into taltanorrandomextends values(1,1,'休息',0,0,0,0,0,0,0,0,1,'isIdle',2.0);
insert into taltanorrandomextends values(2,2,'讲话',0,0,0,0,0,0,0,0,1,'isTalk',3.0);

create table modelinfos(id integer primary key, name text not null, posx real, posy real, posz real,
  rotationx real, rotationy real, rotationz real, rotationw real, sizex real, sizey real, sizez real,
  modeltype integer not null, modeltypeextend text not null, ascription integer not null);
insert into modelinfos values(1,'书架',0,0,0,0,0,0,1,1,1,1,1,'BookShelf',0),(2,'衣帽间',2,0,0,0,0,0,1,1,1,1,1,'ClothRoom',0);

-- Island animals; ids 1-5 are the AnimalType rescue animals
create table sz_animal(id integer primary key, name text not null);
insert into sz_animal values(1,'穷奇'),(2,'吉'),(3,'獭'),(4,'讙'),(5,'乘黄'),(6,'小鹿'),(7,'小兔');

create table sz_user_animal(id integer primary key, animal_type integer not null, animal_state integer not null default 0,
  user_id integer not null, scene_type integer not null);

-- DataObstacle inserts `values(null, scene, type, state)`: keep these four columns in this order
create table sz_obstacle(id integer primary key, sceneType integer not null, obstacleType integer not null,
  obstacleState integer not null);

-- Read by index: user_id, isneedreview, ishunduncome, nowunknownboxcount, plotpace, currentBGM
create table sz_gameprogress(user_id integer primary key, isneedreview integer not null default 0,
  ishunduncome integer not null default 0, nowunknownboxcount integer not null default 0,
  plotpace integer not null default 0, currentBGM integer not null default 0);
insert into sz_gameprogress values(1,0,0,0,0,0);

-- An NPC with two line tasks; itemName is a key of NPCManager's item prefabs; talk_role 100/101 are the
-- player's portraits, other roles the NPC's (NPCManager.dicHeads "<role>N<emoji>")
create table sz_npc(id integer primary key, name text not null, isLineTask integer not null, reward integer not null);
insert into sz_npc values(1,'土地公',1,503);
create table sz_npc_task(id integer primary key, npc_id integer not null, name text not null, itemName text not null,
  taskAnima text not null, taskStatus integer not null default 0, taskStatusExtend integer not null default 0,
  taskEndAnima text not null, taskEndStatus integer not null default 0, taskEndStatusExtend integer not null default 0,
  isInteraction integer not null default 0);
insert into sz_npc_task values(1,1,'找桃子','peach','normal',0,0,'isHappy',0,0,0);
insert into sz_npc_task values(2,1,'找苹果','apple','normal',0,0,'isHappy',0,0,0);
create table sz_npc_tasktalk(id integer primary key, task_id integer not null, talk_type integer not null,
  talk_role integer not null, talk_role_emoji integer not null default 0, content text not null);
insert into sz_npc_tasktalk values(1,1,1,1,0,'小朋友，帮我找一个桃子好吗？'),(2,1,1,100,0,'好的，我去找！');
insert into sz_npc_tasktalk values(3,1,2,1,1,'谢谢你，这是给你的礼物。'),(4,1,3,1,2,'桃子真香，下次再来玩呀！');
insert into sz_npc_tasktalk values(5,2,1,1,0,'我想吃苹果，你能帮我吗？'),(6,2,1,100,0,'没问题！');
insert into sz_npc_tasktalk values(7,2,2,1,1,'真甜，谢谢你！'),(8,2,3,1,2,'我们是好朋友，再见！');
-- DataUserNPCTask inserts `values(null, npc, task, user, 1)`: keep this column order
create table sz_user_npctask(id integer primary key, npc_id integer not null, task_id integer not null,
  user_id integer not null, complete_count integer not null default 0);

-- Media. URLs point at the server stand-in. Poetry, story and idiom lists need seven or more rows
-- (the daily pick draws from index 6 on); the first six are owned (sz_user_*), the rest need buying.
create table sz_music(id integer primary key, name text not null, url text not null, type integer not null,
  sort integer not null, run_time integer not null default 0);
insert into sz_music values(1,'小星星','http://127.0.0.1:8765/res/media/music1.mp4',1,1,0);
insert into sz_music values(2,'两只老虎','http://127.0.0.1:8765/res/media/music2.mp4',2,2,0);
insert into sz_music values(3,'数鸭子','http://127.0.0.1:8765/res/media/music3.mp4',3,3,0);
insert into sz_music values(4,'拔萝卜','http://127.0.0.1:8765/res/media/music4.mp4',1,4,0);
insert into sz_music values(5,'找朋友','http://127.0.0.1:8765/res/media/music5.mp4',2,5,0);
insert into sz_music values(6,'小燕子','http://127.0.0.1:8765/res/media/music6.mp4',3,6,0);
create table sz_user_music(id integer primary key, user_id integer not null, music_id integer not null,
  operation integer not null default 0, is_view integer not null default 0, is_already_syn integer not null default 0,
  create_at integer not null default 0);
insert into sz_user_music(user_id,music_id,is_already_syn) values(1,1,1);

create table sz_poetry(id integer primary key, name text not null, url text not null, sort integer not null,
  isneedbuy integer not null default 0);
insert into sz_poetry values(1,'静夜思','http://127.0.0.1:8765/res/media/poetry1.mp4',1,0);
insert into sz_poetry values(2,'春晓','http://127.0.0.1:8765/res/media/poetry2.mp4',2,0);
insert into sz_poetry values(3,'咏鹅','http://127.0.0.1:8765/res/media/poetry3.mp4',3,0);
insert into sz_poetry values(4,'悯农','http://127.0.0.1:8765/res/media/poetry4.mp4',4,0);
insert into sz_poetry values(5,'画','http://127.0.0.1:8765/res/media/poetry5.mp4',5,0);
insert into sz_poetry values(6,'江雪','http://127.0.0.1:8765/res/media/poetry6.mp4',6,0);
insert into sz_poetry values(7,'登鹳雀楼','http://127.0.0.1:8765/res/media/poetry7.mp4',7,1);
create table sz_user_poetry(id integer primary key, user_id integer not null, poetry_id integer not null,
  operation integer not null default 0, is_already_syn integer not null default 0);
insert into sz_user_poetry(user_id,poetry_id,is_already_syn) values(1,1,1),(1,2,1),(1,3,1),(1,4,1),(1,5,1),(1,6,1);

create table sz_story(id integer primary key, name text not null, pingyin text not null, url text not null,
  res_download text not null default '', sort integer not null);
insert into sz_story values(1,'守株待兔','shǒu zhū dài tù','http://127.0.0.1:8765/res/media/story1.mp4','',1);
insert into sz_story values(2,'亡羊补牢','wáng yáng bǔ láo','http://127.0.0.1:8765/res/media/story2.mp4','',2);
insert into sz_story values(3,'画蛇添足','huà shé tiān zú','http://127.0.0.1:8765/res/media/story3.mp4','',3);
insert into sz_story values(4,'井底之蛙','jǐng dǐ zhī wā','http://127.0.0.1:8765/res/media/story4.mp4','',4);
insert into sz_story values(5,'狐假虎威','hú jiǎ hǔ wēi','http://127.0.0.1:8765/res/media/story5.mp4','',5);
insert into sz_story values(6,'拔苗助长','bá miáo zhù zhǎng','http://127.0.0.1:8765/res/media/story6.mp4','',6);
insert into sz_story values(7,'对牛弹琴','duì niú tán qín','http://127.0.0.1:8765/res/media/story7.mp4','',7);
create table sz_story_content(id integer primary key, "index" integer not null, story_id integer not null,
  content text not null);
insert into sz_story_content values(1,1,1,'农夫看见一只兔子撞在树桩上。'),(2,2,1,'他天天守在树桩旁边等兔子。');
create table sz_user_story(id integer primary key, user_id integer not null, story_id integer not null,
  operation integer not null default 0, is_already_syn integer not null default 0);
insert into sz_user_story(user_id,story_id,is_already_syn) values(1,1,1),(1,2,1),(1,3,1),(1,4,1),(1,5,1),(1,6,1);

-- Read by index as id, name, sort, url (DataShenHua.GetShenHuaByID); the gallery shows ids 1-11
create table sz_shenhua(id integer primary key, name text not null, sort integer not null, url text not null,
  isneedbuy integer not null default 0);
insert into sz_shenhua values(1,'盘古开天',1,'http://127.0.0.1:8765/res/media/shenhua1.mp4',0);
insert into sz_shenhua values(2,'女娲补天',2,'http://127.0.0.1:8765/res/media/shenhua2.mp4',0);
insert into sz_shenhua values(3,'夸父逐日',3,'http://127.0.0.1:8765/res/media/shenhua3.mp4',0);
insert into sz_shenhua values(4,'后羿射日',4,'http://127.0.0.1:8765/res/media/shenhua4.mp4',0);
insert into sz_shenhua values(5,'精卫填海',5,'http://127.0.0.1:8765/res/media/shenhua5.mp4',0);
insert into sz_shenhua values(6,'大禹治水',6,'http://127.0.0.1:8765/res/media/shenhua6.mp4',0);
insert into sz_shenhua values(7,'嫦娥奔月',7,'http://127.0.0.1:8765/res/media/shenhua7.mp4',0);
insert into sz_shenhua values(8,'神农尝草',8,'http://127.0.0.1:8765/res/media/shenhua8.mp4',0);
insert into sz_shenhua values(9,'仓颉造字',9,'http://127.0.0.1:8765/res/media/shenhua9.mp4',0);
insert into sz_shenhua values(10,'愚公移山',10,'http://127.0.0.1:8765/res/media/shenhua10.mp4',0);
insert into sz_shenhua values(11,'哪吒闹海',11,'http://127.0.0.1:8765/res/media/shenhua11.mp4',0);
create table sz_user_shenhua(id integer primary key, user_id integer not null, shenhua_id integer not null,
  operation integer not null default 0, isbuy integer not null default 0);
insert into sz_user_shenhua(user_id,shenhua_id,isbuy) values(1,1,1),(1,2,1),(1,3,1),(1,4,1),(1,5,1),(1,6,1);
-- Island plot lines: shenhuaID is the island (scene) index; contentType 1 on arrival, 2 after the effect
create table shenhuacontent(id integer primary key, shenhuaID integer not null, contentType integer not null,
  content text not null);
insert into shenhuacontent values(1,1,1,'很久很久以前，天和地连在一起。'),(2,1,1,'盘古醒来，举起了大斧。'),(3,1,2,'天地分开了！');
insert into shenhuacontent values(4,2,1,'天破了一个大洞。'),(5,2,2,'女娲补好了天。');

create table sz_cygs(id integer primary key, name text not null, url text not null, sort integer not null);
insert into sz_cygs values(1,'一心一意','http://127.0.0.1:8765/res/media/cygs1.mp4',1);
insert into sz_cygs values(2,'三心二意','http://127.0.0.1:8765/res/media/cygs2.mp4',2);
insert into sz_cygs values(3,'大同小异','http://127.0.0.1:8765/res/media/cygs3.mp4',3);
insert into sz_cygs values(4,'人山人海','http://127.0.0.1:8765/res/media/cygs4.mp4',4);
insert into sz_cygs values(5,'十全十美','http://127.0.0.1:8765/res/media/cygs5.mp4',5);
insert into sz_cygs values(6,'口是心非','http://127.0.0.1:8765/res/media/cygs6.mp4',6);
insert into sz_cygs values(7,'山清水秀','http://127.0.0.1:8765/res/media/cygs7.mp4',7);
create table sz_user_cygs(id integer primary key, user_id integer not null, cygs_id integer not null,
  operation integer not null default 0, is_already_syn integer not null default 0);
insert into sz_user_cygs(user_id,cygs_id,is_already_syn) values(1,1,1),(1,2,1),(1,3,1),(1,4,1),(1,5,1),(1,6,1);

-- Daily picks, one row per VideoType (vedioinfo); currentid -1 = nothing picked yet
create table sz_randominfo(id integer primary key, vedioinfo integer not null, currentid integer not null,
  lastdate text not null, intervalday integer not null default 1, isview integer not null default 0);
insert into sz_randominfo values(1,1,-1,'2024-01-01',1,0),(2,2,-1,'2024-01-01',1,0),(3,3,1,'2024-01-01',1,0),
  (4,4,0,'2024-01-01',1,0),(5,5,-1,'2024-01-01',1,0);

-- Handcraft: steps are played in groupid, id order; every isdone step ends a piece and needs one result row
create table sz_manual(id integer primary key, manualtype integer not null);
insert into sz_manual values(1,0);
create table sz_manual_clay(id integer primary key, name text not null default '', manualid integer not null,
  claymode integer not null, groupid integer not null, splicing integer not null default 0,
  isdone integer not null default 0, xpos integer not null default 0, ypos integer not null default 0);
insert into sz_manual_clay values(1,'身体',1,4,1,0,1,0,0),(2,'头',1,4,2,0,0,0,0),(3,'头',1,5,2,0,1,0,0);
-- Read by index as id, manualid, xpos, ypos; name, r, g, b are written by DataManualClayRecord
create table sz_manual_clayresult(id integer primary key, manualid integer, xpos integer, ypos integer,
  name text, r integer, g integer, b integer);
insert into sz_manual_clayresult(id,manualid,xpos,ypos) values(1,1,-100,0),(2,1,100,60);

-- Rest settings: use_interval is IntervalType (1-based toggle index); times are "HH:mm"; pause "00:00" = not resting
create table sz_user_setting(id integer primary key, use_interval integer not null default 2,
  is_open_uptime integer not null default 0, uptime text not null default '22:00',
  is_open_sleeptime integer not null default 0, sleeptime text not null default '07:00',
  pause_time text not null default '00:00');
insert into sz_user_setting values(1,2,0,'22:00',0,'07:00','00:00');

-- Purchases: orderword is read first (DataUserOrder); nothing is bought
create table sz_user_order(orderword integer not null default 0, orderstory integer not null default 0,
  orderpoetry integer not null default 0, ordershenhua integer not null default 0);
insert into sz_user_order values(0,0,0,0);

create table sz_platexamine(isOpen integer not null default 1);
insert into sz_platexamine values(1);

-- Pending payments: read by index as id, userid, tradenum, goodsid
create table temptrade(id integer primary key, userid integer not null default 0, tradenum text not null,
  goodsid text not null default '', isdone integer not null default 0);
