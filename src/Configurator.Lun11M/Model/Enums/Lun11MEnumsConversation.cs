namespace NorbeRex.Lun11M.Model.Enums
{
	public enum WifiConnectionOut
	{
		X3,

		X6,

		Unknown
	}


	//Условие перебора для каналов чипов или по гнезду
	public enum ChannelRuleEnum
	{
		G1V1G2V2 = 0x00,

		G1G2V2V1 = 0x01
	}

	//Тип протокола:Pulsar evolution/Pulsar AM,Ademco Contact ID 3+1/2+1+1
	[System.Flags]
	public enum ProtocolTypeEnum : byte
	{
		PulsEv_p = 0x00,
		PulsAm_p = 0x01,
		ContID_p2 = 0x02,
		ContID_p3 = 0x03
	}


	//Расширения моделей летского формата
	public enum CrowResolutionEnum
	{
		//320х240
		r_320X240,
		//640х480
		r_640X480
	}

	//Коэффициэнт разрешения Разрешение в адаптивном режиме
	public enum ResolutionEnum : byte
	{
		//360х288
		r_360X288,
		//720х576
		r_720X576
	}

	//Качество картинки
	public enum CrowPicturesQuality
	{
		TwentyPercent,
		ThirtyPercent,
		FortyPercent,
		FiftyPercent,
		SixtyPercent,
		SeventyPercent,
		EightyPercent,
		NinetyPercent,
	}

	//Интервал между передачами
	[System.Flags]
	public enum CrowPicturesRateEnum
	{
		Rate0_3 = 0x00,
		Rate0_5 = 0x01,
		Rate1 = 0x02,
		Rate1_4 = 0x03,
		Rate2 = 0x04,
		Rate5 = 0x05
	}

	//Количество кадров если сработал сигнал тревоги
	[System.Flags]
	public enum CrowPicturesCountEnum
	{
		OneShoot = 0x00,
		TwoShoot = 0x01,
		ThreeShoot = 0x02,
		FourShoot = 0x03,
		FiveShoot = 0x04
	}
}
