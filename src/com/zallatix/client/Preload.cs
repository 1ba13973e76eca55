using System;

namespace com.zallatix.client
{
	/// <summary>
	/// Constants covering the whole product.
	/// </summary>
	public class Preload0
	{
		/// <summary>
		/// A minimal genogram document, loaded when no other default genogram is available.
		/// </summary>
		public const string FACTORY_DEFAULT_GENOGRAM = "Genogram{unP0XLWdw30004000KGJunvOW16Oa18ObgOE_#_rl3cOZjGiHaliuNVmMRVrrLJQJaBsYw_NW16MLfriE648WCgiuCJEnSK8pSo9lKBkO6W00fVc0YD4iPCZ6vhD#cJDbOPIdP1Jhka#wZkapTMNGV98djt7#vPoCVYhQU4VXV1PWXDMuP_63Y6GnLcS6vdJ#f3sSBeeyJAdKp59pbPWKUMnScxadOnCxe47zxzh1BSn#HTQ15407om2_CreJ68W5W4gL7U0GnYG3M4dBsRir3y87JiG51nNdIUsNNwaBPPlr7zcU#lxadxxrzxxkxttGijU0rVmTyQoIyuIOecvTS1Sw2oxyw5zGkNkRRkqBufyRwCBeBEhvobaM5BEmU_b6inqww9HpvwSb#uVSh58ZhRObDSIMMLeodesBiqZcZV9Vbi_stPvGo#LlE7pRUdzgmqjifl_swYsvuuw7Q_hZpaaR#kFLwWlQtvytpjRflIoTrrVBwzscXNhSvCjyrSAbIwzdD_wTPfX4e85Sx7VJfEgSdB__P0VJwqMAvn_S0tKWpQgaD__wAr_ZLyD_bSbw7RflXKuvxtZpd#CRpOcRbz3#fy5h8ngjOVKQ3xu57yfHky_lK5JsmPdahkDFUUuQjzc_suZNDp1NuwD_N5y5MVKW#p13ywOE9dFmmR5ICfIBELa2dP18U5WY_adB9aGY_v_CCuXsR93B9S7SWfL7ZRUncZxrWeSqD6NjCsLmZE2dM8zJOR2phhkORHVvH5nFFnRHnDcpVLO1BSHVS_BUnDhpUFH9kxAh1MLY7u07wX___s__6VuAPqyDlGLQKayNGB7c5ZECpB9Ttuvm_dzebuVtlXPzn7SEcdqPjOZDym_tEtyyV#Puc2ArIEksde7fTmOzKeLzjCD32O1oVtruOIinmTUR6#p0NkKKffZXVWLWKiNnSMw44iSMCKaMVExYm6NTpThEbOY9k032GY8YG6WfKQin6RbzMFWJ9am24Gc8Y82D4Zhc_CpWKt1TGnBKSUn7qALhsd_avmo#q_xn#WptpZbmlNrpx__ZNUc7wdFUEdfwh55tMVUF_pPcJiYkZz6rYojKJU_#av8VLeAts1oIx4vRzNalzQk6cfqTEgVElVU#8V5xoNTf0#QyxlV5_aDFa#AzcKxD_4PkoCLfzxVGhpwTRs_NqykOyJHsUiTjfcUrloezGizKjpbppSnxD#6#5ZwTf0pDhBOLptzftuUfantBis8#N0cmokIszFFx7NHLTNa5lB4FQAfs_aaUuw7Fu1jKal7ezU5ZTFN#dUx5fB3i7I#9bOo9dFIXFi147U5pviNCGkOG1EO#2tz_Xix8_QWAes6ta2xdhQKUjJf_kSuMpFj5OP9xVo9oh#LPgI5nmPbzovylU_MEhzxrP_5dp7rvNrvHRIk9nVZME_pzl6vhL__aMehlI3CX1c38rIWQNC1t#ODaCB97OHHW0o0cazWBDfiIDPGgNMeI8AOIE0AH98f56Xh5MSEHmnro2LK8gd5NIi4Ogb9e#GWcYpvdRkfcN9WAVYTeoeDIg2YAPnl4p5Pdc8Wq9SUSvVo9NQ19MIcvd7GUYXapd5ugZTNyt9TTnVNGono9KZ72WP7J7aDmFYqdWnG0SuJ#9Ziv3ploE2LWa_0cRt8e#IEGICc1RkywRY5LKc9cUgAa2Y056WgK4k9E3kaYIDlqB93GcAFG5KDec2ZWvnZBPMM#5bCA64ZGD84XGS40a2hXPEC2rSO3kvmbJvNQUfaOHPcACrm4Krm9Sr0HCM0R_e7Zm9gX685U1p59AKN4ZuCyI5ec3dmC6009O25v3000800000000000y#n0Z9}";
	
		/// <summary>
		/// A sample genogram document.
		/// </summary>
		public const string SAMPLE_GENOGRAM = "Genogram{unPVQj0NCb##_vSEpbQQg6fcAfwWkBTLH4cYifSj4XmOaIOHRh8NoCbI9M9LANQ52jhLAsbik5JxIIiMBPTPPqbbDtgLaDr_pvqxfVcPg_zvZjz3VVkzzzvvvzvzzy20W10t9jczkGfIb6fSf5j5VkOdtxrIbjGzAjFjLs7UN5tjr_OLU5JVBls3qnybADymcz9_6_89FOP3tJVS_B6WdsRlh_uPo33No7pNUjYMslirnV1llWFUPRkJ8QnJyx3#ZVylpAkedxjs5Pqhpw4BuQLR_ntzNi#dQQaIhDyrqg59lO9nkelQy9Ev47HjFCf3q#XsxTYmcuoNHsHNvUBVdsBspH6K__qZBfYBNPYt96_y3siGz6Je7SdAapDmZ#7F5RgExVo1itCEVflxI3wNLwV0Yc_Hgx#theT6Skd_T_sUAepNLNvlULNyrlAn_Iq3MhaFLXbbSDZsUmcja6iqqLUMoNVkvzlPkkoVG3tMl2QUFruyVhwOb7HMpeqXVYtlBUMyxdjWn5tnZhejln7ERodTs5iehCXS3hmcJ_FrBujtm7iT#NhZMtNzPsqCB9kgtpgRrf9UwbznE#9N#JV#c_PpjMopcOMxvrZE73kmVklMU_3N#p7yrcxStO6F#1HjcV8YQErwlXZ5Tet7TB_pSpDLERnu7cuw3z57zXbt#6vj#TEvv4aLTs_L6wJEMnHsIddDaENOb3RZNBdFMQHh8mdsMYRlbdxv3sQ#pv#6cOLcEOZ##Xqwq#pJyiAhu8xuwTwQOJqxzklwUXtRlndEx7idBkjjFJFvRwn7MdXzcKUtqs_OuJKo2dyNDQtEd96jpWo8qTSvyvcsCbhQA54i_#hwRxKOoRkrS56ybji_vDZVzC9KgFlohq#glUXHCa5EptytwSaK#t##JwsoPFRjYtG2JNvDxxAcs3phbPkWAkS0M_UNdt3Fs9V_uI_d7yIb6cA54RsgEwS5TUnt#qW6VBtGlmwN0DRwfwVKkFYgFdDFQRD#cDswYJVZltYesmwNvtamjdL6RJV3xyqnrIxD6zPSqXVikpqQwM53_5EgKcn6k#GJMEtcNzz6kTbw#3JOFFzcNg#Gc#k_cdoV6aLEFtZ#vSguh4FsTSt6RQWBBY7zmVOofdUww94tc1Em8bxOHbMQfvS#t9FK_lCEM#fbcEwx#nRucLJkA#MQih6tOby_Xf_zReZ8DuwZ#JlkK3hvz#cxRMtVqI7T#iwpVp9Ew2YxmVSs6VwtbmD7JqDeSBlgMB#H7EzTgxJZE_1D_KSwqMUrRFvwcp6tnAAfyKp_sxxW9Mp_bmeRsaVUzhondiqsx8nAdYt6#y1V#9yoRCb8FUrJFcBknRDY_vHHrfftudDRC1yJ_QyVvIMxx6y17boMd#8tLBLNvwUc59w#BchWglnPb#7h_zFVRhpHp_BzMwWwWRUdefWYlJV_lO38iLlZA_PHR_m7grfabL7tQ3jwK6tcLB#rcimt7H7F_b1SMXDDWscGwNxQj5uJl2FbFraugPU2hJsKVYqBiotlnh#ghMY21BnYXvOJD#TJRUZieBUzdUtsF5tSjz_it#cVnCpt9JSVlvS#zsI9lVErydlULjQQZh_Ej5MZ_cTbFXstMkjSpFjqwMwxwyGfSyI6gRBGg11E45_PbSEzszocJQ3Vn1GIIOtzJEuTMM8xqlNie2Dw0IpYmXfbqXIfF7FbAzfFz_UbDrfbsQ5lBb6btijxe6gum3ln6RumDaZygiF#ZkLlpofq2Iy5L6Ha79TvVzbJ8YEksrAYRwscVR98f0pogbPzaNKxSRVVVzSRVkPs_hhhNMXddb_kVU_c1TRxDRimcdIYUKMRkTno6qq9RZeXu7qHTrdCLcN5Dqy7jJi9Bok3V4dE49UAOVdnFrkQUIM7uEdxVpIOc5xxKzphZwuMbQrs3EgPbuqyOB#jrfcie1eiFWZ7R1Duc_tO19ldhKVspVtxAhmpEV1XU5EXT5Td9HVM8s3skL3Ql7jG56FFtCDT_dhoqyySJV_DioBlLCGNxCkDgcguK_fXkQkoy7OeCTOV2VPZdKyckz1cwi57qLWHAoJCtDLq_WNANHF0hKl4z09PxM7Ogci8z0_E5XUGN_GhCEq_F6Gf4vmuTW710E14e_P2MRCcFp6WCnaYJjv0AyKEdTgOkSqH4FvFnLs89R5KjD9hNdqEfYQnIROIosJN0ZSLYpmkF7tzYq77Mp9gBpH6LgbPE0#2SH0uoQGhPDeTyu0bUVvvHKrse#BuKy20W_LXiGuvfb2JXMXJ6uZ0m7fKmS60Y9ZYdi9JAcZifvywT30Tg5Y1XK7MaYPGQ7PKSfG6rckjKANgCm24CTHM5iY56VP6G6bVoY3pTN7dk7SCfn1uxBiL4S18V0wB2U3SaDUUsGzNq4eF2ZUi1jhT7qaYvIHrvcojTxI2KwhagrJvXffsVWCa9MeaYiaQHmZImN5IUXQI2DmmgRgR3eVFu4Bds9mMEOA2Z1iEXbV6pBDfjehaoJLemjIEQ2W_QWuHeDKBJcCj9_MG42W8DPp68av7YD963CK4i#mocMWWHbT5FPKZNMmIEavFoFR0Tu0PZmQ4h7QbQv6fe8SELzo8bAjEkb2wP5S74y#gfBAE9QNyAWn806hfBA6NsqOTn_3aWWP2hBQABCCPnFKl5vMgA24uzYkJ55pwUktJrZM8A3YIv8wwGf3HqtJKAlnjxtQceLdKuWtLXd2I3cgb7pGgD2cX0OcchZKvnkJlEIf2dGOCdrD6mdbC9_sk1o26hqXkfhd77bxqFd1H_AM889wdccDtDHPMCykJvjGJYANEoc5YeuEFOc8Ozd5c5eIDn4Kmc17PXHjW#ian0Z73K72hbQIgvoJcvqaQ14x0q_0O#ZmPLl6DNdeKyDTzm9OY6ZM16RcfrQ5Dqa8ch0920fMH3Xi0GH3FNX8Hm60eHcvC0PcJdPQTg1wfLKUP_cEkE8i3iNzo1JKgWDTzXJacz97EOC1skHIC8DzoPGdSY5AO32WDQwbp0dc7xoB_7Ob8OsgbNYXyoK2qpNnT7W5cZhB2hzGNzx1dOyof2oCWdEIfpW6kKVvfqpBfAYZNqpBEXY5Cl0MBfvmaAXh18HTWLq1rL0YHr3J7uta9SbNQD2JRao5AcdTzb8JT0BsBsVXan9MIXKJIPf4bQGsw5fdjIb#tdWm6EIW1h9dSN6EPFWp80Eh9dSNSPZ2n9wi1OB8O3X56RLIKSaDARwdGWB9i046NqatkBcivIpRMu_XCtma24CBQil7XrLs0nXFhmcAGk4kIUIMcEA5BPPwsdeC2pfVs0POWrsWr0IGtqAWsCT0TLmT40wVhMzyT9aj1wwPkd6aYmu1hrjNjjWfREpJs29z6JMSf9AKxdQCkc6NmYjZz8aSUgfnzcXDVMtjU7gciftuoy4ncw#Eu08OUf9i6urDCUN6M72ctW65qKEMeq5qMnP7W9vWbF2tmOpaSLzam1Hb4#2S1JYV6wDyejHSzHUOhUi1HQSTHsWYwmI__q99ayq9BCJdOEZyY8aD3AvnbHJkDREmvjKxztrF#mQfnr5nXBZPJenJN8xDLsxRVdvFH#44umNRfpk#oioVt78pyvFkOIFXhbpcFTZ7nnwAwmDU8xsbyinfI15E9aI71hIjHTtVvKkl0kqk_9_GZDQRIAX1kKyV29q8P5QWVkGRIcPltGHt4oeKUHRJ35b47CFgYWL4VLNakAuaEEP9dt6bV6YhAT1IzmBEfJrpzXuu8H6bwCJc0Z8uoYYQR4QcfhbIwV6DBIJr0fDKRoJCskxKAXr9SarljZ9OZYAOZ0in55LESz7YpE_rwFa9jD_C26#Q8I49fVi9j#kczwLL5gFLtqn#R5CkzvVP2rTToNaWMbIqVBSNmypsENDv7EarMVWHM#ynzGG_6XTYzsfKlul#pki_3ozI8bvlcPonJl_4#IWnY0CMMhDAQhLQV0HY6tlDMIZdW95oxWYAiVtQRkmz2LSZpTUzdnuw_GzL8kng#lETs8F4O7l#znzTq0kplxjyNmfPas6dMcZUQAyr31W040R5HNTxfA3ffFCPV1PyyLXJwYYg6KBLGbgqA#1HICUGZQeuv9RreQ8zD6#34il0GrGsp2ZhiXHsW4Ph3ATOY#FitwDvZrLvtNuQpD9TWuM3dAGo58eHRauvJj6Ht6n6WDnT2iSaBVMRaKkTPJjVygLUjwbsvLCy#asEbFS1fTm2R#YA#0tqmWmk0dHY4F8D9bMPM3A32618uUm7c2jFeJPmEHOc8q3jos4JZqB8f9#AxZa#Jr8zK4CdQOmDZpkPvaqouAeD#DwkKVozWnjcnut7o5X9SsaPxKlorQgaPAJUnAKjiZxOv5bWZaJ3ynPEi39EBedh1GYjBvvblY7ThBVvnTlBRiD21tz4_Z89dDesUcTRmfmZp7qlojAyOpBzoplOIt1_#IEXXaPEWcRHRt_J6bC6xtlrbVe_txMt#gcPZ1GG7WJ_GYA5wvEJV1FEh1KcZqOdH9AVuTabfPWtpdui8XetEafJWLiTJfsZcFpcxlrI5rstgYcwq5J4EF2kCGpclsHF6G1IQIOzKxteBES44o5okKxXQBr3Sgpc7pmm71YT4Yk9FLZdSvugyPgjrKdTsvOuvEailyPtsDIDNrdCTT8nUX5X0i8MRCeF_4ByKDKoQ0LbBQ0Z_cCAjKmt8u#T8PYIBbIVUHYZ3HZ0G_RrALdCFLJ4LgsN7my11RnQ1Zx_3M8OibDqdjafYsPMOyL9ai1_b5DMiM8QrunQeetJyMR8BGWIFt_QjL27egOv969yIqChk6wLJgiQ1R5#14cbokgxndj9NotMWaglCWjL9LNDmVhVIYAkXRvCbCPPBAXf5rQ7lk1o32V0S_NaA#Ijfnk6lHeo4aiN3L#kfwkfarWxEOVJui3kiSDfnQOenMXLW0i2DvdQuIrQiB#nuJWDD4iLooFTPRfTjD7kgrJ6VARvAr6ca8qFiJQ5L7vHDC2s315Bh_w5Lt#hLX0gkz1yR5Uifbx5kLMlX_5UGOtyEFVoZopCUJWB9rnEjl_Zkk_5ATXBO9ZSnlkyv47nXGQvhqC2SXkX6LrKS80nfP4u27L6XY0JM6sSHm#Qs8O0g71oeRU7bDj6qHRt8HOW736_g89M5es4GQFNYUcBIgTYYMHztFvWzSdU6Q8#T08mTmXTysu1DRanqZGb_yuiO2LcH6LKI_3lEbR3Z8TCmvPZpEuqgP5pDrwFW4Js9Ep#dIYn4LiluflqgqhtMpRBW4AcC1eWsrrFa2M3BlRNtbqKbRSL54vnnL5capPUQ3plwFCbxBY0cn6vmUgz4qaeFkSQYUMmQH0Mhcfvk0g4GdchVDm_WmGFbfE_l53gLBAbqqPVzNbqY1ZA7V08OhdD67iwz0ZcgPTx4suK5gUu5IFWS44qnzndq3YqHOEEpT98Pt0hiJeNMMs7zuYY3CI5rNlbX6Y7xCuG2ruWQsalgbC4uX7j4YXhOOdw4duMUTgXEKC7v3swfGsEp9gbNPtdxL#ZwgVd8exghZDOmOwWWbzs8hiEh#gM4yuiICgLjXNoyNo4cGKKhQFDTVgqSIVWlSSy7DIOvGFlRINR9C0gk3NAc5l0P7UfBEc81Zu3##OYOHYgeNoMYa7dhs1LRLxFnmluI3A1PJhgd#oEUHY5dlF#GEBundHFFGA89M5CdUXEtfvYs_peqqflKpfwInLMS0sMiZ2YXQBHVoHmIsyfDjeSpMSzOfGnm#cH8nPKBXyl6i23Tv6Jic9EXVa_pv39rXP_2oMRYDpSWQU49eqveuCwNbhyb5ALMfrXYzGa8fePMvof7fWJbGg80f2QryLbOcioMWtWmiv_Vix8bVc#MrtAGvX9v1a_ExCwGQQPNwZ4ov9Gw80ft3sDUQxQG_WMGOs2qRdiUr4nQOsRqWqcaV2X157k4a0PefLV5zP1vyVTVBbRj7igBCMrFeL4cjrhMzzOnEcixqyqca4XWj31djYwRqogqRImLCiT4Wjt3MTUCMTnGR8CP2zsLhC5EgcW8N6q8pqDiI1BdB6xjej3Mps7aPB0M4rm9STlxRgBhUmkwAaQAQ3sEqE2pExTxYfgOHkSGdPihLvWL8IYirok2Pix4XSG8of7ixrOixF1TYmaRlRN#gCdokzXnkMh4xS89sbMsb7ZTZ6o3X8lUmknmOt7XncPk70DQN_xQqEASnIjRNPvBVucdcb5kUUW#hlx3gGVT#V#K7qZDILN7Vtj8#4LXTiategBPIMb8gV7JwYNmIuHnwPxE_vWKn#WUSSSLJdgfu_sUNTOoO5occj1A4YCTUHX4h0MwnPjE6JuoNpe5vAkAJaSk#FmgFpJfqnszpP8cpmdDXyRrYfupmKb0x7XO_igt6r7fC59dpiqsbVRAFVfR#PcISuBoadZ8XAKJrElkIugexxGX#tgDBH1yL6iyywJG9Z1M#9iNWWTGDXDFeROMPFMJ8OqZmmCoH_OXnHP6AopyqFlnEvAs0X98YWzKV5fvA_ymLM3pA_E0MhUOGpJuqrA1NXhyIrzMgmTAIZD#ZSWgp#VlZHPw6aw2uNDIoZmAfxgBP2KIom_VxbKr#0CljoJloDVQ#v6L3rRJ3AE4Mh18qRa6EAh66RliBHZkV9idLEbgk8SzC6P3sqOqrrOasPzZB8lPariFKcvLmt9L642FuhJnWzXqPnWcpAGrQlfblgVHnY1ZlNtVqal3wnhBHb0outKpc3wzrTdj_ziEfzglDwgfILhclHPKXgcAVj2ILS3DGk0mZ6wUGrJqpfuiNVIY9NvzZ8uVFqMedlRONd3RwKfGFV3NV1PKfIvOyAYvOOq_K6qp378W7dymLITYspHT4pYhK0x6q#0hIFUbZ4#ai2xLtKFhm1oHrfbKzlGQKcXdripUNpAaYdQ4xUMVrQ#v2JfSV2KNudFWkitZ_f0rs2K4mUaUEAdZYrO1z5qRJy97Euu6ml6IaVKpob7ZJNkmRL0xbVzJWM7dNrGOoQ70q12pfxT3FIvhn#DTzyutbXZ5dzQIEZM6s063d9mo9bt36#bC6EGCC4cAqWtuGdoIV_ZTTihVHkkH8_s7MgNjNHwbprdY5ygYJejd7GwbJDUKakoBDaMkCqRNMN3qBo4xhxldpLOJdxwxob9VKsN0EidAE#lE9p771OmPnMD2Tbz2wmeGlyhPpK4fFOapuiVjrhp6BU__JiKeaTdlYR#Z3TKUvQOLC_7vgNUQFVRq5cZtS_JaQgcTjmQsr2cHWk9#Rvwm5tY25nwHQOWZwWV94#Rev2ne9eN8uF9e64YQw5DIGfnDgB1npYaQSEdE6ERBnRgb6PwipV#mjG8k5qRxlz1XY#MwB8rqV1xw8m_EBlODRjnuvDnLAoX8u5LfjTe3Va6AIUUmW781xbQV7Dm7vbCmVpCpCxJUMDPLRLQR##KCftWJZYutGu_ZUEyA1xjJgB2R8K4cJFfxmxkQ6UNG0JuL0SF4YxrpQS50b6P8iPJHOElfkxDLhMQafMW_9WxZGSVe7lhdPgu3Z8RAwsaGm#L4o_aDwjKje_U9DhZLZFjLPnKp4JU32sF8_3wPFzrmRtGNUgZKUwGk9nOGuVeMUg#CUwT0slqnZw5DYHfHQsyj6JncElH2slqzZrIZwnen60sFTrV1z#rYzQyt#bEyjOWvp6ZzqfF1KR32M2ucodLxC4mPtyfNNTckh8RuG9f4M#IvN2IkdrpE#t2lDkkSSRfSSN89672VTQwu9oCXfEz7g7Xe#UHZOKQaXS3cYSTL91xdFi1jq8JYbEk0DYGq8BLqFrtcyNbqknqtEeuZWnkNmV3zOLmyJQMDLJHsUssY96gg0NSYuP8y_3hpQbQExV1lTTESH1EeK8r#SELBExLAraM#AJYWEH2l4XubzY2neKu6rTgfPkIgjANF#UGmVbMAa9FGduXNZGyQr3UsjYLTF9jBcEuDL16xfZUJF6yvbN5E7_kgMLMAFdHYi0ikH2sRJv3Wwt245#7xXRkL3tJgCfWtvM2seMoAKJCO5hUYEDa97sjq9#xmP2OmbtbkgGot1erjnmSsJgfXRUH5EKXohjp2d8No2qJ66OhhuitfOdQ6pTmqeKN3PtU3hx_ZwN7OgIg#go19UFeilvH1byf6iklZ0pNaCOiQ5zAYSB9SwFdBwL4nS636Lwec#ANgDyyEfjS58pRSLXBo9itkGHw1cFLCqT3XH0QS4IPClXZHn#UXmu1gThtqquyeeHhuSoraKmPeN8CtIJIMw7ECNBvPBI8#WQ3cnAqevSoFaabcuHB6dK8xibh7I6Evd_mYRZ7gF3Mtl_4xLZP6eagrHf7K70H#o6_2S8KTFQsMIT#0ZECp1pe5Hh7YYHC1nDOUP9q0CHxSXvvfRkLQopI5MbvSDpRpdsUU#NBTV4GD5jnrRVz7gXag3kYx2GRdW9cL##hMkKC9DBdTfuqTaa7Oj8SqDAXPAevHSONCsKpB0kQKPBtZSa7qfauCel9C7tY6lPQ52qNR1yH0T7NOT_gJKhqhCpBIUu6KL9u2qDPp0XUnqwb6fMFvaiOUo92PU39q0ieNqtYa7kugcFkn6npTG_hYXUQ3OzNBzH_j2miYvzZG3W#zcmapOMNJsnZtuZXCN#bPUX3bAsu#AsFtEcLQ3S2V6GbmyG0fVd9Cd2pok1EBoS9AB_#iinpzedQ4fn1Cq1eA4QIGZ3ba551saFBSc9jOG07CK_Oi1mkIEGrwYKtbS#uFvE9fy0ApgwszLafWdPmXTffxtUY6CLEA2tIQc_vAC3Cm8Cq3#3Jh7UI8CFBWv2i57sqBwBC5XhFDpVR2t13B23T2ECRrIVqNa6sAOUj9q0iJR2r4ox282bVEilW0Cxr6ejV6mboSJoq0TGRctBoPmdXvdqHFLVfO##UKcgLQqE2zu4n3KVg9YBmpujDDUW1FczTvWv4qZjnN6JRyoQ_0rDTgsu3gskt05#_03w4Ay2}";
	}

	/// <summary>
	/// Constants covering the whole product.
	/// </summary>
	public abstract class Preload : Preload0
	{
		/// <summary>
		/// The name of the product.  Use this in all titles, popups, pages summarizing
		/// any kind of variation in the product (e.g., a Lite, Professional, or Team Edition).
		/// </summary>
		public const string TITLE = "Genogram-Maker Millennium";


		// GObject - framework side

		/// <summary>
		/// Title used on a new genogram that has not yet been saved in a file, or
		/// which has been saved without giving it a user-defined name.
		/// </summary>
		public const string NEW_FILENAME_TITLE   = "New Genogram";

		/// <summary>
		/// Title used on a genogram that has ingested its basic data from a foreign format.
		/// </summary>
		public const string IMPORTED_FILENAME_TITLE   = "Imported Genogram";

		/// <summary>
		/// Title used on a genogram that has been created and saved as a sample.
		/// </summary>
		public const string SAMPLE_FILENAME_TITLE   = "Sample Genogram";

		/// <summary>
		/// Ask this question as a warning.
		/// </summary>
		public const string QUERY_DISCARD_TAGS_AND_FIELDS = "The current genogram diagram contains tags and fields, which will be lost, when its options are modified.";

		/// <summary>
		/// Ask this question in an interactive dialog.
		/// </summary>
		public const string QUERY_SAVE   = "Save changes to this genogram document?";

		/// <summary>
		/// Issue this alert in an interactive dialog.
		/// </summary>
		public const string ERROR_LOAD   = "Cannot load this genogram.  The file may be corrupted, or it may invoke features not supported in this version of Genogram-Maker.";

		/// <summary>
		/// Issue this alert in an interactive dialog.
		/// </summary>
		public const string ERROR_DEFAULT   = "Cannot load the default genogram.  The file may be corrupted.";

		/// <summary>
		/// Issue this alert in an interactive dialog.
		/// </summary>
		public const string ERROR_SAVE   = "Cannot save this genogram.  The destination drive is unavailable.";


		/// <summary>
		/// Link this text into a popup menu.  It prompts the user to close the menu.
		/// </summary>
		public const string POPUP_NO_ACTION   = "Close this menu";
	
		/// <summary>
		/// Prompt text directing the user to link a label to a field.
		/// </summary>
		public const string PROMPT_LINK   = "Click on an existing label to link it to the orange-colored field.";

		/// <summary>
		/// The initial value of a new configurable database field within the genogram.
		/// </summary>
		public const string DEFAULT_FIELD_NAME   = "unnamed";


		// GObject - OS side

		/// <summary>
		/// Title of any message box popped up for user messages.
		/// </summary>
		public const string MESSAGE_TITLE   = "Genogram-Maker";

		/// <summary>
		/// Message prefix indicating that a genogram file could not be loaded.
		/// </summary>
		public const string CANNOT_LOAD   = "Cannot load genogram file";
	
		/// <summary>
		/// Message prefix indicating that a file could not be read.
		/// </summary>
		public const string FILE_READ_FAILURE = "Unable to read file:";

		/// <summary>
		/// Message prefix indicating that a file could not be written.
		/// </summary>
		public const string FILE_WRITE_FAILURE   = "Unable to write file:";
	
		/// <summary>
		/// Job name on the print queue managed by the host operating system.
		/// </summary>
		public const string PRINT_JOB_TITLE   = "Genogram";
	
	
		// Menu item commands
	
	
		/// <summary>
		/// "Print" menu item.
		/// </summary>
		public const string MENU_PRINT   = "&Print...";
	
		/// <summary>
		/// "Print Selection" menu item.
		/// </summary>
		public const string MENU_PRINT_SELECTION   = "&Print Selection...";
	
		/// <summary>
		/// "Cut" menu item.
		/// </summary>
		public const string MENU_CUT   = "Cu&t";
	
		/// <summary>
		/// "Cut Text" menu item.
		/// </summary>
		public const string MENU_CUT_TEXT   = "Cu&t Text";
	
		/// <summary>
		/// "Copy" menu item.
		/// </summary>
		public const string MENU_COPY   = "Cop&y";
	
		/// <summary>
		/// "Copy Text" menu item.
		/// </summary>
		public const string MENU_COPY_TEXT   = "Cop&y Text";
	
		/// <summary>
		/// "Copy Image" menu item.
		/// </summary>
		public const string MENU_COPY_IMAGE   = "Cop&y Image";
	
		/// <summary>
		/// "Paste" menu item.
		/// </summary>
		public const string MENU_PASTE   = "&Paste";
	
		/// <summary>
		/// "Paste Text" menu item.
		/// </summary>
		public const string MENU_PASTE_TEXT   = "&Paste Text";

		
		// Options Dialog
		
	
		/// <summary>
		/// Title of the dialog in which genogram options are highlighted and updated.
		/// </summary>
		public const string CONFIG_DIALOG_TITLE   = "Genogram Options";
	
		/// <summary>
		/// Appearance of document and default options in an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_TAB_DEFAULT   = "Default";
	
		/// <summary>
		/// Appearance of tag options in an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_TAB_TAGS   = "Tags";
	
		/// <summary>
		/// Appearance of database field options in an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_TAB_FIELDS   = "Fields";
	
		/// <summary>
		/// Appearance of a pushbutton in the Tags tab of an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_PASTE   = "Paste";
	
		/// <summary>
		/// Appearance of a pushbutton in the Tags tab of an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_COPY   = "Copy";
	
		/// <summary>
		/// Appearance of a pushbutton in the Tags tab of an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_CUT   = "Cut";
	
		/// <summary>
		/// Appearance of a pushbutton in the Tags tab of an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_DELETE   = "Delete";
	
		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_OK   = "OK";
	
		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_CANCEL   = "Cancel";
	
		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_APPLY   = "Apply";
	
		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_HELP   = "Help";
		
		/// <summary>
		/// Appearance of a pushbutton in the Fields tab of an interactive dialog.
		/// It brings up a Styles dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_STYLE   = "Style...";
	
		/// <summary>
		/// Description popping up when the user hovers over a "Revert" dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_REVERT   = "Restore the default genogram shipped with this product.";

		/// <summary>
		/// Description popping up when the user hovers over a "Update" dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_UPDATE   = "Save the current document as your default genogram.";
	
		/// <summary>
		/// Description popping up when the user hovers over a "Standardize" dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_STANDARDIZE   = "Set the current document options to match your default genogram.";
	
		/// <summary>
		/// Description popping up when the user hovers over "default document" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_DEFAULT_A   = "The default genogram is loaded when you request a new document.";
	
		/// <summary>
		/// Description popping up when the user hovers over "default document" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_DEFAULT_B   = "It contains your preferred tags and fields.";

		/// <summary>
		/// Line 1 of a 2-line description popping up when the user hovers over "tag" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_TAGS_A   = "Tags are small images, placed alongside genogram figures.";
	
		/// <summary>
		/// Line 2 of a 2-line description popping up when the user hovers over "tag" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_TAGS_B   = "You can define up to sixteen tags for any genogram.";

		/// <summary>
		/// Description popping up when the user hovers over "field" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_FIELDS   = "Genogram labels can be linked to fields in a database table.";

		/// <summary>
		/// Field label for a "table" location parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_TABLE   = "Table:";
	
		/// <summary>
		/// Field label for a "field" location parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_FIELDNAME   = "Field name:";
	
		/// <summary>
		/// Field label for an "image" parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_IMAGE   = "Image:";
	
		/// <summary>
		/// Field label for a "name" parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_NAME   = "Name:";
	
		/// <summary>
		/// Field label for a "text" parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_TEXT   = "Text:";
	
		/// <summary>
		/// Group label, located above a group of tag-specific commands.
		/// </summary>
		public const string CONFIG_DIALOG_GROUP_TAGS   = "Tags";
		
		/// <summary>
		/// Group label, located above a group of clipboard commands.
		/// </summary>
		public const string CONFIG_DIALOG_GROUP_CLIPBOARD   = "Clipboard";

		
		// Style Dialog

	
		/// <summary>
		/// Title of the dialog in which fonts, shades, and other appearance
		/// properties of a database field in a genogram are changed.
		/// </summary>
		public const string STYLE_DIALOG_TITLE   = "Field style - ";
	
		/// <summary>
		/// Appearance of the "Hide" font attribute checkbox in the Style dialog.
		/// </summary>
		public const string STYLE_DIALOG_HIDE   = "Hide";
	
		/// <summary>
		/// Appearance of the "Bold" font attribute checkbox in the Style dialog.
		/// </summary>
		public const string STYLE_DIALOG_BOLD   = "Bold";
	
		/// <summary>
		/// Appearance of the "Italic" font attribute checkbox in the Style dialog.
		/// </summary>
		public const string STYLE_DIALOG_ITALIC   = "Italic";
	
		/// <summary>
		/// Appearance of the "Blend" color attribute checkbox in the Style dialog.
		/// </summary>
		public const string STYLE_DIALOG_BLEND   = "Blend";

		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string STYLE_DIALOG_OK   = "OK";
	
		/// <summary>
		/// Appearance of a standard dialog button in a standard dialog.
		/// </summary>
		public const string STYLE_DIALOG_CANCEL   = "Cancel";


		/// <summary>
		/// Remove the ampersand character from a string, used for labeling menu items.
		/// </summary>
		public static string removeAmpersand(string s)
	 {
	  // Only the first ampersand is located, so a label with two markers keeps the second one. For
	  // example, "Cu&t" becomes "Cut", but "A&B&C" becomes "AB&C". A doubled "&&", which Windows
	  // Forms shows as a literal ampersand, also loses just one character, so "Save && Exit"
	  // becomes "Save & Exit". A null argument fails here, because IndexOf is called on it before
	  // any check.
	  int amp = s.IndexOf('&');
	  // IndexOf returns -1 when there is no ampersand, and the string is then returned unchanged.
	  // An empty string also takes this path and comes back empty.
	  if (amp >= 0) {
		// The label is rebuilt from the text before the marker and the text after it, so only the
		// marker itself is dropped. For "&Print..." the marker is at 0, the left part is empty and
		// the result is "Print...". For "Cop&y Image" the marker is at 3, giving "Cop" + "y
		// Image". When the marker is the last character, amp + 1 equals the length and the right
		// part is expected to be empty, so "Copy&" yields "Copy".
		s = com.zallatix.util.GStringUtil.substring(s, 0, amp) + com.zallatix.util.GStringUtil.substring(s, amp + 1);
	  }
	  // The input parameter is reassigned rather than modified in place, so callers keep their
	  // original label with its marker for the menu, and use the returned copy where the shortcut
	  // marker must not appear, such as captions or message text.
	  return s;
	 }	
	}
}
